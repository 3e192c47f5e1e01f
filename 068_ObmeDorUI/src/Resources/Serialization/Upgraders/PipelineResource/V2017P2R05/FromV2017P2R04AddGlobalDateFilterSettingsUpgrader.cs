/*
 * Adds global date filter settings to date-settings loaders when moving a pipeline from V2017P2R04
 * to V2017P2R05. Only SFromDateSettingsLoader is matched. Its new object has a different $type and
 * shape from the one given to data-source loaders at V2017P2R04: an SGlobalDateFilterSettings with
 * Enabled set to false.
 */
using System;
using System.Linq;
using GarmeFen.Core.Resources;
using ObmeDor.UI.Resources.TypeInfo;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.PipelineResource.V2017P2R05
{
    internal class FromV2017P2R04AddGlobalDateFilterSettingsUpgrader : IJObjectUpgrader
    {
        #region Private declarations

        private static readonly string[] TypesToUpgrade =
        {
            "ObmeDor.SerializationModel.SFromDateSettingsLoader, ObmeDor.SerializationModel"
        };

        #endregion

        #region IJObjectUpgradeTransform

        public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            AddGlobalDateFilterSettings(json);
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

        #region Pivate methods

        private static void AddGlobalDateFilterSettings(JsonObject root)
        {
            // Indexer assignment overwrites any GlobalDateFilterSettings that is already present.
            root["GlobalDateFilterSettings"] = CreateDefaultGlobalDateFilterSettings();
        }

        private static JsonObject CreateDefaultGlobalDateFilterSettings()
        {
            // Unlike the data-source loader default, this object carries a single Enabled flag and
            // starts disabled.
            return new JsonObject
            {
                { "$type", "ObmeDor.SerializationModel.SGlobalDateFilterSettings, ObmeDor.SerializationModel" },
                { "Enabled", false }
            };
        }

        #endregion

        #region Public properties

        public Version FromVersion
        {
            get { return PipelineResourceVersion.V2017P2R04; }
        }

        public Version ToVersion
        {
            get { return PipelineResourceVersion.V2017P2R05; }
        }

        #endregion
    }
}
