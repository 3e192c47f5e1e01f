namespace Pelvazo.Query.CubeModel
{
    /// <summary>
    /// Values run from 0 to 15; Calculated is fixed at 127 so new aggregators can go before it
    /// without changing its value.
    /// </summary>
    public enum MeasureAggregator
    {
        /// <summary>
        /// Value 0, which is also the default of an unset field.
        /// </summary>
        UnknownOrDax,
        Sum,
        Count,
        Min,
        Max,
        Average,
        Variance,
        StandardDeviation,
        DistinctCount,
        None,
        AverageChildren,
        FirstChild,
        LastChild,
        FirstNonEmpty,
        LastNonEmpty,
        ByAccount,
        Calculated = 127,
        // Read by 030 (CubeDefinitionExtensions: the calculated kinds run from Calculated to DistinctCalculated); appended.
        DistinctCalculated
    }
}
