namespace Pelvazo.Query.QueryParts
{
    /// <summary>
    /// A numeric query part whose definition can be written inline into the query instead of being referenced.
    /// </summary>
    public interface IInlineableNumeric : IQueryPart
    {
    }
}
