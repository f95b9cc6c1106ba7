// The View's files mean the model's Crossing (the Model's src/Crossing.cs) where they say Crossing; the server DTOs of the
// same name (Server.ODCS.Crossing, Model.FMExcelService.Crossing) that their using directives also bring in are named
// in full where meant.
global using Crossing = Com.Garretra.Quasator.OfficeIntegration.Model.Crossing;
// The message box of the add-in's common part, which several View files show.
global using AppMessageBox = GARRETRA.FM.Common.AppMessageBox;
