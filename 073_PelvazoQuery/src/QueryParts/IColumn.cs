namespace Pelvazo.Query.QueryParts
{
    /// <summary>
    /// A schema part that can be a column of a drill-through (dimension attribute, measure, member property).
    /// </summary>
    public interface IColumn : IQueryPart
    {
    }
}
