namespace ObmeDor.Core.DomainModel.Parameters
{
    /// <summary>
    /// The value a time-zone parameter (or a data source's source time zone) holds to mean "use the model's time zone"
    /// instead of a zone id. Written from its callers (calculation settings, the time-zone validation rule, 068's data
    /// source summary and upgrader).
    /// </summary>
    public static class UseModelTimeZoneParameter
    {
        public const string Id = "UseModelTimeZone";
    }
}
