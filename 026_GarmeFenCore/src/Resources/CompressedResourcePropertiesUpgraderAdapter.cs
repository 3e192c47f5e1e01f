/*
 * Pairs a resource-properties upgrader with the gzip-and-Base64 JSON serializer; this base
 * constructor takes the serializer before the upgrader.
 */
namespace GarmeFen.Core.Resources
{
    public class CompressedResourcePropertiesUpgraderAdapter : ResourcePropertiesUpgraderAdapter
    {
        public CompressedResourcePropertiesUpgraderAdapter(IResourcePropertiesUpgrader upgrader)
            : base(new CompressedJsonObjectSerializer(), upgrader)
        {
        }
    }
}
