/*
 * Callbacks for traversal before and after children, the latter receiving the children's boolean
 * result.
 */
namespace Pelvazo.Query.QueryParts
{
    public delegate bool PostTraverseProcessNode(IQueryPart queryPart, bool childrenPostProcessResult);

    public delegate void PreTraverseProcessNode(IQueryPart queryPart);

    public delegate void ProcessList(object queryPartList);
}
