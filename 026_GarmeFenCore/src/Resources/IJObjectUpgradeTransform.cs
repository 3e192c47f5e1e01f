/*
 * Upgrades or downgrades a JsonObject in place while logging messages; CanUpgrade tells by
 * qualified class name whether the transform applies.
 */
using Newtonsoft.Json.Linq;

namespace GarmeFen.Core.Resources
{
    public interface IJObjectUpgradeTransform
    {
        void Upgrade(Pelvazo.Serialization.JsonObject json, IUpgradeMessageLogger logger);
        bool CanUpgrade(string qualifiedClassName);
        void Downgrade(Pelvazo.Serialization.JsonObject json, IUpgradeMessageLogger logger);
    }
}
