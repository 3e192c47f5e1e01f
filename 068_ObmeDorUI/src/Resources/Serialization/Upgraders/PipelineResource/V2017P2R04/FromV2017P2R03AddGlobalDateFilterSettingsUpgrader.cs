/*
 * Adds default global date filter settings to table and query data-source loaders when moving a
 * pipeline from V2017P2R03 to V2017P2R04. CanUpgrade selects loaders by their qualified class
 * name. Upgrade then sets GlobalDateFilterSettings to a new SLoaderGlobalDateFilterSettings with
 * IsEnabled and DeriveFromDateRelationships both true.
 */
using System;
using System.Linq;
using GarmeFen.Core.Resources;
using ObmeDor.UI.Resources.TypeInfo;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.PipelineResource.V2017P2R04
{
    internal class FromV2017P2R03AddGlobalDateFilterSettingsUpgrader : IJObjectUpgrader
    {
        #region Private declarations

        /// <summary>
        /// Matched exactly, with ordinal string comparison, against the qualified class name passed
        /// to CanUpgrade.
        /// </summary>
        private static readonly string[] TypesToUpgrade =
        {
            "ObmeDor.SerializationModel.SFromDataSourceTableLoader, ObmeDor.SerializationModel",
            "ObmeDor.SerializationModel.SFromDataSourceQueryLoader, ObmeDor.SerializationModel"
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
            // Assigns through the indexer, so any existing GlobalDateFilterSettings is replaced
            // rather than merged.
            root["GlobalDateFilterSettings"] = CreateDefaultGlobalDateFilterSettings();
        }

        private static JsonObject CreateDefaultGlobalDateFilterSettings()
        {
            return new JsonObject()
            {
                { "$type", "ObmeDor.SerializationModel.SLoaderGlobalDateFilterSettings, ObmeDor.SerializationModel" },
                { "IsEnabled", true },
                { "DeriveFromDateRelationships", true }
            };
        }

        #endregion

        #region Public properties

        public Version FromVersion
        {
            get { return PipelineResourceVersion.V2017P2R03; }
        }

        public Version ToVersion
        {
            get { return PipelineResourceVersion.V2017P2R04; }
        }

        #endregion
    }
}
