namespace ObmeDor.FinancialDimensionsUI
{
    /// <summary>
    /// The kinds of source dimensions a connector can offer (IHasSourceDimensions.DimensionType, and
    /// SourceDimension.DimensionType as the add job records it).
    /// </summary>
    public static class SourceDimensionType
    {
        public const string Financial = "Financial";

        public const string OrgHierarchy = "OrgHierarchy";
    }
}
