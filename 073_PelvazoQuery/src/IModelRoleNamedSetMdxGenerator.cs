/*
 * Produces the MDX text for a single named set.
 */
using Pelvazo.Query.QueryParts;

namespace Pelvazo.Query
{
    public interface IModelRoleNamedSetMdxGenerator
    {
        string GetMdx(PelvazoNamedSet pelvazoNamedSet);
    }
}
