/*
 * Resource-referencing query part that also reports the display folder it shows under.
 */
using Pelvazo.Attributes;
using GarmeFen.Core.Resources;

namespace Pelvazo.Query.QueryParts
{
    public interface IHasCubeVisibility : IResourceReferenceQueryPart
    {
        string DisplayFolder { get; }
    }
}
