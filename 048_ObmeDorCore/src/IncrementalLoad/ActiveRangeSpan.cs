namespace ObmeDor.Core.IncrementalLoad
{
    /// <summary>
    /// How far back incremental loads treat data as active.
    /// </summary>
    public enum ActiveRangeSpan
    {
        /// <summary>
        /// 1 month.
        /// </summary>
        OneMonth,

        /// <summary>
        /// 3 months.
        /// </summary>
        ThreeMonths,

        /// <summary>
        /// 6 months.
        /// </summary>
        SixMonths,

        /// <summary>
        /// 12 months.
        /// </summary>
        OneYear,

        /// <summary>
        /// 24 months.
        /// </summary>
        TwoYears,

        /// <summary>
        /// 60 months.
        /// </summary>
        FiveYears,

        /// <summary>
        /// 120 months.
        /// </summary>
        TenYears
    }
}
