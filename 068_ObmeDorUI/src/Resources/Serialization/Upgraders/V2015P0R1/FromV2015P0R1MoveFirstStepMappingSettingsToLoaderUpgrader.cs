/*
 * Upgrades serialized SPipeline JSON from V2015P0R1 to V2015P0R2 by passing the whole object to
 * FirstStepMappingsToLoaderOverrideMover.MoveFirstStepMappingsToLoaderOverride. The logger is not
 * used.
 */
using GarmeFen.Core.Resources;
using Pelvazo.Serialization;
using System;
using ObmeDor.Core;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2014P0R80;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.V2015P0R1;

// ReSharper disable once InconsistentNaming
public class FromV2015P0R1MoveFirstStepMappingSettingsToLoaderUpgrader : IJObjectUpgrader
{
    public Version FromVersion { get { return LegacyModellerVersion.V2015P0R1; } }
    public Version ToVersion { get { return LegacyModellerVersion.V2015P0R2; } }

    public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
    {
        new FirstStepMappingsToLoaderOverrideMover().MoveFirstStepMappingsToLoaderOverride(json);
    }

    public bool CanUpgrade(string qualifiedClassName)
    {
        // This is an exact ordinal comparison of the assembly-qualified name, so any extra
        // spacing, version or culture part makes this upgrader skip the object.
        return qualifiedClassName == "ObmeDor.SerializationModel.SPipeline, "+
                                     "ObmeDor.SerializationModel";
    }

    public void Downgrade(JsonObject json, IUpgradeMessageLogger logger)
    {
        throw new NotImplementedException();
    }
}
