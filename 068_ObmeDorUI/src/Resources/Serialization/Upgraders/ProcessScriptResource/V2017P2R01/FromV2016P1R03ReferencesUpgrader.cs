/*
 * Upgrades a process script resource from V2016P1R03 to V2017P2R01 by rewriting the references in
 * its JSON payload. The JsonString text is deserialized with the injected serializer and walked
 * twice: first for pipeline references, then for process script references, each upgrader given
 * the resource XML provider. The result is serialized back into the same element. Resources
 * without a JsonString element pass through untouched, and downgrading is not supported.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using JetBrains.Annotations;
using InjectAttribute = Pelvazo.Attributes.InjectAttribute;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Resources;
using ObmeDor.UI.Resources.Serialization.Upgraders.PipelineResource.V2017P2R01;
using ObmeDor.UI.Resources.TypeInfo;
using Pelvazo.Serialization;
using Pelvazo.Text;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.ProcessScriptResource.V2017P2R01
{
    [PublicAPI]
    public class FromV2016P1R03ReferencesUpgrader : ResourceUpgrade
    {
        private readonly IJsonObjectSerializer jsonObjectSerializer;

        [Inject]
        public FromV2016P1R03ReferencesUpgrader(IJsonObjectSerializer jsonObjectSerializer)
        {
            this.jsonObjectSerializer = jsonObjectSerializer;
        }

        public override Version FromVersion => ProcessScriptResourceVersion.V2016P1R03;

        public override Version ToVersion => ProcessScriptResourceVersion.V2017P2R01;

        /// <summary>
        /// Pipeline and published pipeline resources must already be at V2017P2R01 before this step
        /// runs. The reference upgraders below are handed the resource XML provider.
        /// </summary>
        public override IEnumerable<VersionSpecificResource> Prerequisites =>
            new List<VersionSpecificResource>
            {
                new VersionSpecificResource(
                    "PipelineResource",
                    PipelineResourceVersion.V2017P2R01),
                new VersionSpecificResource(
                    "PublishedPipelineResource",
                    PipelineResourceVersion.V2017P2R01)
            };

        public override ResourceUpgradeResult Upgrade(
            XElement resourceXml,
            IUpgradeMessageLogger logger,
            IResourceXmlProvider resourceXmlProvider)
        {
            var result = new ResourceUpgradeResult(resourceXml);

            XElement? jsonStringElement = resourceXml.Element("JsonString");
            if (jsonStringElement == null)
            {
                return result;
            }

            var json = jsonObjectSerializer.Deserialize(jsonStringElement.Value);

            // Each pass wraps one reference upgrader in a RecursiveJsonObjectUpgrader. The
            // pipeline pass finishes before the process script pass begins, so the second sees the
            // first one's changes.
            new RecursiveJsonObjectUpgrader(
                new PipelineReferenceAddDomainIdUpgrader(resourceXmlProvider)).Upgrade(json, logger);

            new RecursiveJsonObjectUpgrader(new ProcessScriptReferenceAddDomainIdUpgrader(resourceXmlProvider))
                .Upgrade(json, logger);

            jsonStringElement.SetValue(this.jsonObjectSerializer.Serialize(json));

            return new ResourceUpgradeResult(resourceXml);
        }

        public override ResourceUpgradeResult Downgrade(
            XElement resourceXml,
            ExportVersion exportVersion,
            IUpgradeMessageLogger logger)
        {
            throw new NotSupportedException();
        }
    }
}
