/*
 * During the V2015P0R11 to V2015P0R12 upgrade, adds a DimensionAnalyticsLiteMode element to a
 * pipeline resource's properties XML. Its value is taken from the pipeline JSON at
 * Analytics.DimensionAnalytics.LiteMode.
 */
using System;
using System.Globalization;
using System.Xml.Linq;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Resources;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.V2015P0R11
{
    public class FromV2015P0R11PipelineResourcePropertiesUpgrader : LegacyPipelineResourcePropertiesUpgrader
    {
        public override Version FromVersion => ObmeDor.Core.LegacyModellerVersion.V2015P0R11;

        public override Version ToVersion => ObmeDor.Core.LegacyModellerVersion.V2015P0R12;

        protected override void Upgrade(Guid pipelineResourceId, XElement pipelineResourcePropertiesElement, JsonObject json)
        {
            // An element that is already present is kept, so running this again on upgraded XML
            // changes nothing.
            if (pipelineResourcePropertiesElement.Element("DimensionAnalyticsLiteMode") != null)
            {
                return;
            }

            // The value is lowercased with the current culture, so "True" is stored as "true".
            var liteMode = json.ValueAs<JsonObject>("Analytics")
                .ValueAs<JsonObject>("DimensionAnalytics")
                .ValueAs<string>("LiteMode")
                .ToLower(CultureInfo.CurrentCulture);
            var liteModeElement = new XElement("DimensionAnalyticsLiteMode");
            liteModeElement.Value = liteMode; 
            pipelineResourcePropertiesElement.Add(liteModeElement);
        }

        public override ResourceUpgradeResult Downgrade(XElement resourceXml, ExportVersion exportVersion, IUpgradeMessageLogger logger)
        {
            throw new NotSupportedException();
        }
    }
}
