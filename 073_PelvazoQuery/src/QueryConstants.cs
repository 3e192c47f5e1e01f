namespace Pelvazo.Query
{
    /// <summary>
    /// Marker strings placed in generated MDX and recognised again when reading results; changing a
    /// value breaks matching with queries built using the old value.
    /// </summary>
    public static class QueryConstants
    {
        /// <summary>
        /// Makes an MDX Query more unique to distinguish it between two queries performing the same calculations.
        /// </summary>
        public static readonly string PelvazoToken = "7f2ea1ab";
        
        /// <summary>
        /// Is used in BiQLGenerationNameableVisitor to create calc members in Query edit mode
        /// so that we can execute the same Query without seeing errors about members already existing
        /// </summary>
        public static readonly string PelvazoMemberMarker = "Calc" + PelvazoToken;

        /// <summary>
        /// Is used in NameablesBiQLGenerationNameableVisitor for MDX generation to create calc member names.
        /// </summary>
        public static readonly string PelvazoCalcMemberMarker = "CalcResource" + PelvazoToken;

        /// <summary>
        /// Marks a member as a historical member and appended it's data could be used in client-side calcs.
        /// </summary>
        public static readonly string HistoricalMeasureMarker = "Historical" + PelvazoToken;
        
        /// <summary>
        /// Marks property LEVEL_CAPTION as containing the summary label. Used in LayoutPresentationEventArgs.
        /// </summary>
        public static readonly string SummaryMarker = ",Summary" + PelvazoToken;
        
        /// <summary>
        /// Marks property LEVEL_CAPTION as containing the subtotal label. Used in LayoutPresentationEventArgs.
        /// </summary>
        public static readonly string SubtotalMarker = ",Subtotal" + PelvazoToken;
    }
}
