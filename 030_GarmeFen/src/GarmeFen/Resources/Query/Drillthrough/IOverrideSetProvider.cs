/*
 * Returns an override ISet for a numeric template instance.
 */
using Pelvazo.Query.QueryParts;

namespace GarmeFen.Resources.Query.Drillthrough
{
    public interface IOverrideSetProvider
    {
        ISet GetOverrideSet(NumericTemplateInstance sourceTemplateInstance);
    }
}
