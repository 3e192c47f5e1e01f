/*
 * Query part whose unique name can be read and reassigned.
 */
namespace Pelvazo.Query.QueryParts
{
    public interface IHasAUniqueName : IQueryPart
    {
        string UniqueName { get; set; }
    }
}
