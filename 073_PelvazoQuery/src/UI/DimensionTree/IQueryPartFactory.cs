using Pelvazo.Query.QueryParts;

namespace Pelvazo.Query.UI.DimensionTree
{
    /// <summary>
    /// Makes query parts from dimension tree nodes dropped on a query, against one cube
    /// connection.
    /// </summary>
    public interface IQueryPartFactory
    {
        /// <summary>
        /// The dropped nodes as sets.
        /// </summary>
        SetList GetSets(QueryPartDropInfo dropInfo);

        /// <summary>
        /// The dropped nodes as query parts.
        /// </summary>
        IEnumerable<IQueryPart> GetQueryParts(QueryPartDropInfo dropInfo);
    }
}
