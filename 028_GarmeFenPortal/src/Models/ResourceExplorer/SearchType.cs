/*
 * Three search kinds valued 0 to 2 in declaration order; Resource is the default value.
 */
using Pelvazo.Attributes;

namespace GarmeFen.Portal.Models.ResourceExplorer
{
    [TypeScriptEnum]
    public enum SearchType
    {
        Resource,
        Container,
        Tag
    }
}
