namespace ObmeDor.SerializationModel;

/// <summary>Smallest granularity in the fact data</summary>
public enum SForecastingGranularityViewModel
{
    /// <summary>
    /// Ordered from coarsest to finest granularity.
    /// </summary>
    Year,
    Semester,
    Quarter,
    Month,
    Week
}
