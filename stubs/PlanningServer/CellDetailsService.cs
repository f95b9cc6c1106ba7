// Stands in for the planning server's cell details (part of the planning-server stand-in, see Program.cs):
// what the model knows of one crossing of a cube (its value, its cell type, and why it takes no input). A virtual
// child (the negative id of its member) reads as the member, as in the MDX.
using System;
using System.Linq;
using System.Xml.Linq;

namespace PlanningServer
{
    internal static class CellDetailsService
    {
        public static XElement Answer(PlanningModel model, XElement b)
        {
            Cube cube = model.FindCube(OdcsService.Int(b, "vcubeId"));
            var crossing = cube.Crossing(Codec.Uncompress(Soap.Text(b, "compressedMemberIds")).Select(id => model.FindMember(Math.Abs(id))));
            double? value = model.Value(cube, crossing);
            return new XElement(FmExcelService.Svc + "getCellDetailsResponse",
                new XElement("hasValue", value.HasValue),
                new XElement("value", value ?? 0),
                new XElement("cellType", model.CellType(cube, crossing).ToString()),
                new XElement("readOnlyReason", model.WhyReadOnly(cube, crossing) ?? ""));
        }
    }
}
