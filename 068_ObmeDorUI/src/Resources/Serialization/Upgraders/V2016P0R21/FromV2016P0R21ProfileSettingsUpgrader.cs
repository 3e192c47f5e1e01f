/*
 * Gives every serialized SDataSource a ProfileSettings object during the R20 to R21 step. Data
 * sources saved before this step all get the same default.
 */
using System;
using GarmeFen.Core.Resources;
using ObmeDor.Core;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R21
{
    public class FromV2016P0R21ProfileSettingsUpgrader :
        IJObjectUpgrader
    {
        public Version FromVersion
        {
            get
            {
                return LegacyModellerVersion.V2016P0R20;
            }
        }

        public Version ToVersion
        {
            get
            {
                return LegacyModellerVersion.V2016P0R21;
            }
        }

        public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            // The new object carries its own $type so it reads back as SProfileSettings.
            // Relationship detection starts switched on for every upgraded data source.
            json.Add("ProfileSettings", new JsonObject
            {
                { "$type", "ObmeDor.SerializationModel.SProfileSettings, ObmeDor.SerializationModel"},
                { "DetectDataRelationships", true}
            });
        }

        public bool CanUpgrade(string qualifiedClassName)
        {
            return qualifiedClassName == "ObmeDor.SerializationModel.SDataSource, ObmeDor.SerializationModel";
        }

        public void Downgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            throw new NotImplementedException();
        }
    }
}
