/*
 * Selects between two crossing string forms, DtM (0) and DHM (1).
 */
namespace Com.Garretra.Quasator.OfficeIntegration.Model {
    public enum CrossingStringType {
        DtM = 0,
        DHM = 1
    }
}
