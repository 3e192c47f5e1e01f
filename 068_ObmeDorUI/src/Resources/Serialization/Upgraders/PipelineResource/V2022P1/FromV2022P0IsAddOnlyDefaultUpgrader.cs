/*
 * Moves a serialized SLookup between V2022P0 and V2022P1 by adding or removing IsAddOnly.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using GarmeFen.Core.Resources;
using ObmeDor.UI.Resources.TypeInfo;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.PipelineResource.V2022P1
{
    public class FromV2022P0IsAddOnlyDefaultUpgrader : IJObjectUpgrader, IJObjectUpgradeTransform
    {
        public Version FromVersion => PipelineResourceVersion.V2022P0;
        public Version ToVersion => PipelineResourceVersion.V2022P1;

        public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            // Always writes false, replacing any existing value.
            json["IsAddOnly"] = false;
        }

        public bool CanUpgrade(string qualifiedClassName)
        {
            return qualifiedClassName == Serialization.ClassNameProvider.NonUiSerializationModel.SLookup.QualifiedType.QualifiedTypeName;
        }

        public void Downgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            // Removes the key, so a lookup upgraded and then downgraded returns without IsAddOnly.
            json.Remove("IsAddOnly");
        }
    }
}
