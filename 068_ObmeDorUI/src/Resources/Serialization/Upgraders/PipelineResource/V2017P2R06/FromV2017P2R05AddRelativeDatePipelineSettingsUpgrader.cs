/*
 * Adds two relative-date fields to every SDateSettings object when moving a pipeline from
 * V2017P2R05 to V2017P2R06. CanUpgrade matches that one qualified class name, and Upgrade writes
 * fixed values onto the matched object.
 */
using System;
using System.Linq;
using GarmeFen.Core.Resources;
using ObmeDor.UI.Resources.TypeInfo;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.PipelineResource.V2017P2R06
{
    internal class FromV2017P2R05AddRelativeDatePipelineSettingsUpgrader : IJObjectUpgrader
    {
        #region Private declarations

        private static readonly string[] TypesToUpgrade =
        {
            "ObmeDor.SerializationModel.SDateSettings, ObmeDor.SerializationModel"
        };

        #endregion

        #region IJObjectUpgradeTransform

        public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            AddRelativeDateSettings(json);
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

        private static void AddRelativeDateSettings(JsonObject root)
        {
            // Both values are set unconditionally, so existing LastDayIsRelative or
            // LastDayYearOffset values are overwritten; the year offset is written as the integer
            // 2.
            root["LastDayIsRelative"] = false;
            root["LastDayYearOffset"] = 2;
        }

        #endregion

        #region Public properties

        public Version FromVersion
        {
            get { return PipelineResourceVersion.V2017P2R05; }
        }

        public Version ToVersion
        {
            get { return PipelineResourceVersion.V2017P2R06; }
        }

        #endregion
    }
}
