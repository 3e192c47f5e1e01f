/*
 * Stamps a Version of "1.0" onto the DataSourceSettingsOverrides object of table and query
 * data-source loaders when moving a pipeline from V2017P2R06 to V2017P2R07. Loaders without that
 * property are left unchanged.
 */
using System;
using System.Linq;
using GarmeFen.Core.Resources;
using ObmeDor.UI.Resources.TypeInfo;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.PipelineResource.V2017P2R07
{
    internal class FromV2017P2R06AddDataSourceSettingsVersionUpgrader : IJObjectUpgrader
    {
        #region Private declarations

        private static readonly string[] TypesToUpgrade =
        {
            "ObmeDor.SerializationModel.SFromDataSourceTableLoader, ObmeDor.SerializationModel",
            "ObmeDor.SerializationModel.SFromDataSourceQueryLoader, ObmeDor.SerializationModel"
        };

        #endregion

        #region IJObjectUpgradeTransform

        public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            // Both checks are needed: the key may be absent, or its value may be something other
            // than a JsonObject, such as null. In either case nothing is written, so only existing
            // override objects gain a Version.
            if (json.ContainsKey("DataSourceSettingsOverrides"))
            {
                var settingsJsonObject = json["DataSourceSettingsOverrides"] as JsonObject;
                if (settingsJsonObject != null)
                {
                    settingsJsonObject["Version"] = "1.0";
                }
            }
        }

        public bool CanUpgrade(string qualifiedClassName)
        {
            return TypesToUpgrade.Contains(qualifiedClassName);
        }

        public void Downgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            throw new NotImplementedException();
        }

        #endregion

        #region Public properties

        public Version FromVersion
        {
            get { return PipelineResourceVersion.V2017P2R06; }
        }

        public Version ToVersion
        {
            get { return PipelineResourceVersion.V2017P2R07; }
        }

        #endregion
    }
}
