namespace GarmeFen.Resources.CellSets.SerializationModel
{
    /// <summary>
    /// Stored form of an analysis's slicer for its connection (SlicersConversion).
    /// </summary>
    public record AnalysisSlicer
    {
        /// <summary>
        /// Stored negated from the analysis's ShowSlicersInline.
        /// </summary>
        public bool HideOnMobile { get; init; }
    }
}
