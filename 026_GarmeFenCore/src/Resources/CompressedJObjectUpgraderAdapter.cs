/*
 * Wraps a JObject upgrader in the base adapter and pairs it with the gzip-and-Base64 JSON
 * serializer.
 */
namespace GarmeFen.Core.Resources
{
    public class CompressedJObjectUpgraderAdapter : JObjectUpgraderAdapter
    {
        public CompressedJObjectUpgraderAdapter(IJObjectUpgrader upgrader)
            : base(upgrader, new CompressedJsonObjectSerializer())
        {
        }
    }
}
