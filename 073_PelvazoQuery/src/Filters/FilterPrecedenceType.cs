namespace Pelvazo.Query.Filters
{
    /// <summary>
    /// Kinds of precedence used when filters are combined.
    /// </summary>
    public enum FilterPrecedenceType
    {
        Regular,
        Slicer,
        PreFiltered,
        TimeContext,
        // Read by 030\'s query code (another version\'s kinds); appended.
        CellSelection,
        DefaultFormulaFilter,
        UserQueryPreFilter
    }
}
