/*
 * Rewrites the pipeline references inside a model role resource's embedded JSON as it moves from
 * V2017P1R02 to V2017P2R01. Upgrade takes the JSON text out of the JsonString child element and
 * deserializes it. It then walks the object tree with a RecursiveJsonObjectUpgrader that wraps a
 * PipelineReferenceAddDomainIdUpgrader, which is built from the resource XML provider. Finally it
 * serializes the result back into the same element. Prerequisites requires pipeline and published
 * pipeline resources to be at V2017P2R01 for this step.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Resources;
using ObmeDor.UI.Resources.TypeInfo;
using ObmeDor.UI.Resources.Serialization.Upgraders.PipelineResource.V2017P2R01;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.ModelRoleResource.V2017P2R01
{
    public class FromV2017P1R02ReferencesUpgrader : ResourceUpgrade
    {
        /// <summary>
        /// Upgrade uses this one serializer for both reading and writing the JSON text, so the text
        /// written back is in the format it was read in.
        /// </summary>
        private readonly IJsonObjectSerializer jsonObjectSerializer;

        public FromV2017P1R02ReferencesUpgrader(IJsonObjectSerializer jsonObjectSerializer)
        {
            this.jsonObjectSerializer = jsonObjectSerializer;
        }

        public override Version FromVersion => ModelRoleResourceVersion.V2017P1R02;

        public override Version ToVersion => ModelRoleResourceVersion.V2017P2R01;

        public override IEnumerable<VersionSpecificResource> Prerequisites => new[]
        {
            new VersionSpecificResource("PipelineResource", PipelineResourceVersion.V2017P2R01),
            new VersionSpecificResource("PublishedPipelineResource", PipelineResourceVersion.V2017P2R01),
        };

        public override ResourceUpgradeResult Upgrade(XElement resourceXml, IUpgradeMessageLogger logger, IResourceXmlProvider resourceXmlProvider)
        {
            ResourceUpgradeResult resourceUpgradeResult = new ResourceUpgradeResult(resourceXml);

            var jsonStringElement = resourceXml.Element("JsonString");
            // A resource with no JsonString element is returned unchanged, wrapped in a result.
            if (jsonStringElement == null) return resourceUpgradeResult;

            var jObject = jsonObjectSerializer.Deserialize(jsonStringElement.Value);

            var referenceUpgrader = new PipelineReferenceAddDomainIdUpgrader(resourceXmlProvider);

            var upgrader = new RecursiveJsonObjectUpgrader(referenceUpgrader);

            upgrader.Upgrade(jObject, logger);

            // The element is edited in place, so resourceXml itself carries the upgraded JSON when
            // it is wrapped and returned.
            jsonStringElement.SetValue(jsonObjectSerializer.Serialize(jObject));
            return new ResourceUpgradeResult(resourceXml);
        }

        public override ResourceUpgradeResult Downgrade(XElement resourceXml, ExportVersion exportVersion, IUpgradeMessageLogger logger)
        {
            throw new NotImplementedException();
        }
    }
}
