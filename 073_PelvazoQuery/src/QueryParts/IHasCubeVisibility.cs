using Pelvazo.Attributes;
using GarmeFen.Core.Resources;
using Pelvazo.Query.Serialization;
using Pelvazo.Query.Serialization.BackwardsCompatibility.Pelvazo4;

namespace Pelvazo.Query.QueryParts
{
    /// <summary>
    /// A resource-reference part that has a display folder.
    /// </summary>
    public interface IHasCubeVisibility : IResourceReferenceQueryPart
    {
        string DisplayFolder { get; }
    }
}
