namespace Com.Garretra.Quasator.OfficeIntegration.Model
{
    /// <summary>
    /// Run increments for serializing member id lists: an outer dimension of a crossing list repeats
    /// each id (runs of equal ids compress), the last dimension steps through its ids one by one.
    /// </summary>
    public static class SERIALIZATION_STATUS_TYPE
    {
        public const int STANDARD_COMPRESSED_SERIALIZATION = 0;
        public const int STANDARD_SERIALIZATION = 1;
    }
}
