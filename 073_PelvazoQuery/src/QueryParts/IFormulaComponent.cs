namespace Pelvazo.Query.QueryParts
{
    /// <summary>
    /// A query part that may stand inside a formula.
    /// </summary>
    public interface IFormulaComponent : IQueryPart
    {
    }
}
