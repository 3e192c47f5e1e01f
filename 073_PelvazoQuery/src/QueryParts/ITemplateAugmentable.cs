/*
 * Query part that carries a list of attached typed template instances.
 */
using Pelvazo.Collections;

namespace Pelvazo.Query.QueryParts
{
    public interface ITemplateAugmentable : IQueryPart
    {
        SerializableUnknownTypeList<TypedTemplateInstance> TemplateInstances { get; }
    }
}
