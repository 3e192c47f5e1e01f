namespace GarmeFen.Resources.CellSets.SerializationModel
{
    /// <summary>
    /// Stored form of an analysis's slicer for its connection (SlicersConversion).
    /// </summary>
    public record AnalysisSlicer
    {
        /// <summary>
        /// The slicer's sets for the analysis's connection (its slicer query's layers).
        /// </summary>
        public QueryPart[] Sets { get; init; } = [];

        /// <summary>
        /// Stored negated from the analysis's ShowSlicersInline.
        /// </summary>
        public bool HideOnMobile { get; init; }
    }
}
