/*
 * Copies the role's IsEnabled flag from its serialized JSON into the XML extended properties block
 * named ModelRoleResourceProperties as the model role resource moves from V2017P1R01 to
 * V2017P1R02.
 */
using System;
using System.Xml.Linq;
using GarmeFen.Core.Resources;
using ObmeDor.UI.Resources.TypeInfo;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.ModelRoleResource.V2017P1R02
{
    public class FromV2017P1R01IsEnabledResourceProperties : IResourcePropertiesUpgrader
    {
        public Version FromVersion => ModelRoleResourceVersion.V2017P1R01;

        public Version ToVersion => ModelRoleResourceVersion.V2017P1R02;

        public string ResourceTypePropertiesName => "ModelRoleResourceProperties";

        public void Upgrade(XElement extendedProperties, JsonObject json)
        {
            // This runs after the V2017P1R01 step that adds IsEnabled, so the key is expected to
            // exist in the JSON.
            var isEnabled = json.ValueAs<bool>("IsEnabled");
            // The element holds the bool as text, for example <IsEnabled>true</IsEnabled>.
            var xProperty = new XElement("IsEnabled", isEnabled);
            extendedProperties.Add(xProperty);
        }

        public void Downgrade(XElement extendedProperties, JsonObject json)
        {
            throw new NotImplementedException();
        }
    }
}
