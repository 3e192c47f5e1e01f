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
        UserQueryPreFilter,
        // Appended likewise (030's slicers, drill slicers, measure-group and dashboard filters).
        Pivot,
        SafeFilter,
        Normal,
        Flexible,
        Core,
        Static,
        Dashboard,
        ExternalNatural,
        GeneralFilter,
        // Appended likewise (028's query-string filter and report pack repeat-by filters).
        QueryString,
        NonTuple,
        // Appended likewise (028's dashboard measure-group filters).
        LessImportant
    }
}
