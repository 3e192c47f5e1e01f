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
        TimeContext
    }
}
