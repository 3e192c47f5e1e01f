/*
 * For pipelines whose loader reads from another pipeline, copies that source pipeline's ResourceId
 * and Name from the JSON into a SourcePipeline element under the XML LoaderInfo, as the V2016P0R35
 * to V2016P0R36 step. Other loader types are left alone, and Downgrade is not supported.
 */
using System;
using System.Xml.Linq;
using GarmeFen.Core.Resources;
using ObmeDor.Core;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R36
{
    public class FromV2016P0R35FromPipelinePipelineResourcePropertiesUpgrader
        : LegacyPipelineResourcePropertiesUpgrader
    {
        protected override void Upgrade(
            Guid pipelineResourceId,
            XElement pipelineResourcePropertiesElement,
            JsonObject json)
        {
            var loader = json.ValueAs<JsonObject>("Loader");
            var type = loader.ValueAs<string>("$type");
            if (type == "ObmeDor.SerializationModel.SFromPipelineLoader, ObmeDor.SerializationModel")
            {
                var pipelineReference = loader.ValueAs<JsonObject>("SourcePipelineReference");
                var resourceId = pipelineReference.ValueAs<string>("ResourceId");
                var pipelineName = pipelineReference.ValueAs<string>("Name");

                // LoaderInfo must already exist, because Add on a null result would throw. The
                // V2016P0R34 to V2016P0R35 step adds it for this loader type.
                var loaderInfoElement = pipelineResourcePropertiesElement.Element("LoaderInfo");

                var sourcePipelineElement = new XElement("SourcePipeline");
                // SetElementValue with a null value adds no child, so a null ResourceId or Name
                // yields no element for it.
                sourcePipelineElement.SetElementValue("ResourceId", resourceId);
                sourcePipelineElement.SetElementValue("Name", pipelineName);

                loaderInfoElement.Add(sourcePipelineElement);
            }
        }

        public override ResourceUpgradeResult Downgrade(
            XElement resourceXml,
            ExportVersion exportVersion,
            IUpgradeMessageLogger logger)
        {
            throw new NotSupportedException();
        }

        public override Version FromVersion
        {
            get { return LegacyModellerVersion.V2016P0R35; }
        }

        public override Version ToVersion
        {
            get { return LegacyModellerVersion.V2016P0R36; }
        }
    }
}
