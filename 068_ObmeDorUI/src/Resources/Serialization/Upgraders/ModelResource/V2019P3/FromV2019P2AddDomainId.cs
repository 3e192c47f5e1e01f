/*
 * Copies the model's Id from its JSON into the ModelId element of the model resource properties
 * XML, creating that element when it is missing. The base ModelResourcePropertiesUpgrader passes
 * in the resource id, the XML element and the JSON; this override does not use the resource id.
 */
using System;
using System.Xml.Linq;
using ObmeDor.UI.Resources.TypeInfo;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.ModelResource.V2019P3
{
    public class FromV2019P2AddDomainId : ModelResourcePropertiesUpgrader
    {
        public override Version FromVersion => ModelResourceVersion.V2018P3;
        public override Version ToVersion => ModelResourceVersion.V2019P3;
        protected override void Upgrade(Guid modelResourceId, XElement modelResourcePropertiesElement, JsonObject json)
        {
            var modelId = json.ValueAs<string>("Id");
            var modelIdElement = modelResourcePropertiesElement.GetOrCreateElement(ElementLabel.Properties.ModelId);
            // Overwrites any existing ModelId text, so the XML takes whatever string the JSON
            // holds.
            modelIdElement.Value = modelId;
        }

        protected override void Downgrade(Guid modelResourceId, XElement modelResourcePropertiesElement, JsonObject json)
        {
            throw new NotImplementedException();
        }
    }
}
