/*
 * Provides a version step from V2022P4 to V2023P0 that matches no class and changes nothing,
 * because both transforms are empty.
 */
using System;
using GarmeFen.Core.Resources;
using ObmeDor.UI.Resources.TypeInfo;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.PipelineResource.V2023P0
{
    public class FromV2022P4EmptyMergeUpgrader : IJObjectUpgrader
    {
        public Version FromVersion => PipelineResourceVersion.V2022P4;
        public Version ToVersion => PipelineResourceVersion.V2023P0;

        public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
        }

        public void Downgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
        }

        /// <summary>
        /// Returns false for every class name, so this step reports no serialized object as
        /// upgradable.
        /// </summary>
        public bool CanUpgrade(string qualifiedClassName)
        {
            return false;
        }
    }
}
