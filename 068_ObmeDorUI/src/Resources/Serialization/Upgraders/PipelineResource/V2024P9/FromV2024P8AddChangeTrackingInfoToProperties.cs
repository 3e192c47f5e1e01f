/*
 * Moves pipeline resource properties from V2024P8 to V2024P9 by adding a ChangeTracking element
 * with the value "false" to the properties XML, and moves them back by removing that element.
 * Unlike the JSON transforms, this class overrides the XElement hooks of
 * PipelineResourcePropertiesUpgrader.
 */
using System;
using System.Xml.Linq;
using ObmeDor.UI.Resources.TypeInfo;
using Pelvazo.Serialization;
using Pelvazo.Text.Xml;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.PipelineResource.V2024P9
{
    public class FromV2024P8AddChangeTrackingInfoToProperties : PipelineResourcePropertiesUpgrader
    {
        public override Version FromVersion => PipelineResourceVersion.V2024P8;

        public override Version ToVersion => PipelineResourceVersion.V2024P9;

        protected override void Upgrade(Guid modelResourceId, XElement modelResourcePropertiesElement, JsonObject json)
        {
            // An existing ChangeTracking element is left as it is, so a second run does not add a
            // duplicate.
            if (modelResourcePropertiesElement.Element("ChangeTracking") != null)
                return;
            modelResourcePropertiesElement.Add(
                new XElement("ChangeTracking")
                {
                    Value = "false"
                });
        }

        protected override void Downgrade(XElement pipelineResourcePropertiesElement)
        {
            pipelineResourcePropertiesElement.GetElement("ChangeTracking")?.Remove();
        }
    }
}
