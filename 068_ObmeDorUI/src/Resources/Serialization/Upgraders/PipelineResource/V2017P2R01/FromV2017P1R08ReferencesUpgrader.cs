/*
 * Moves a pipeline resource from V2017P1R08 to V2017P2R01 by giving every data source, pipeline
 * and process script reference inside its JSON a DomainId taken from the referenced resource's
 * XML. The resource upgrade pulls the JsonString element out of the resource XML, deserializes it,
 * runs three transforms over the parsed object, each wrapped in a RecursiveJsonObjectUpgrader, and
 * writes the serialized result back into the same element. Each transform parses the reference's
 * ResourceId as a Guid, fetches that resource through the IResourceXmlProvider handed to Upgrade
 * and reads one element under Properties/ExtendedProperties; a resource the provider does not
 * return yields the empty Guid's string.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Resources;
using ObmeDor.UI.Resources.TypeInfo;
using Pelvazo.Serialization;
using Pelvazo.Text.Xml;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.PipelineResource.V2017P2R01
{
    [Component(ComponentLifestyle.SingleInstance)]
    public class FromV2017P1R08ReferencesUpgrader : ResourceUpgrade
    {
        /// <summary>
        /// Converts between the JsonString element's text and a mutable JsonObject, once in each
        /// direction per upgrade.
        /// </summary>
        private readonly IJsonObjectSerializer jsonObjectSerializer;

        public FromV2017P1R08ReferencesUpgrader(IJsonObjectSerializer jsonObjectSerializer)
        {
            this.jsonObjectSerializer = jsonObjectSerializer;
        }

        public override Version FromVersion => PipelineResourceVersion.V2017P1R08;
        public override Version ToVersion => PipelineResourceVersion.V2017P2R01;

        /// <summary>
        /// Declares the data source and process script resource kinds, plain and published, each
        /// paired with a version; the transforms below read properties out of such resources' XML.
        /// </summary>
        public override IEnumerable<VersionSpecificResource> Prerequisites =>
            new[]
            {
                new VersionSpecificResource("DataSourceResource", DataSourceResourceVersion.V2017P1R05),
                new VersionSpecificResource("ProcessScriptResource", ProcessScriptResourceVersion.V2016P1R03),
                new VersionSpecificResource("PublishedDataSourceResource", DataSourceResourceVersion.V2017P1R05),
                new VersionSpecificResource("PublishedProcessScriptResource", ProcessScriptResourceVersion.V2016P1R03),
            };

        public override ResourceUpgradeResult Upgrade(XElement resourceXml, IUpgradeMessageLogger logger, IResourceXmlProvider resourceXmlProvider)
        {
            // A resource with no JsonString element is returned untouched through this result.
            ResourceUpgradeResult result = new ResourceUpgradeResult(resourceXml);

            XElement jsonStringElement = resourceXml.Element("JsonString");

            if (jsonStringElement == null)
            {
                return result;
            }

            JsonObject parsedJson = this.jsonObjectSerializer.Deserialize(jsonStringElement.Value);

            // The three passes all mutate the same parsedJson in place; each transform matches a
            // different reference class name and none reads what another writes, so their order
            // does not change which objects get a DomainId.
            new RecursiveJsonObjectUpgrader(new DataSourceReferenceAddDomainIdUpgrader(resourceXmlProvider))
                .Upgrade(parsedJson, logger);
            new RecursiveJsonObjectUpgrader(new PipelineReferenceAddDomainIdUpgrader(resourceXmlProvider))
                .Upgrade(parsedJson, logger);
            new RecursiveJsonObjectUpgrader(new ProcessScriptReferenceAddDomainIdUpgrader(resourceXmlProvider))
                .Upgrade(parsedJson, logger);
            // Only this write carries the changes back into the resource XML; the returned result
            // wraps the same resourceXml, now modified.
            jsonStringElement.SetValue(this.jsonObjectSerializer.Serialize(parsedJson));

            return new ResourceUpgradeResult(resourceXml);
        }

        public override ResourceUpgradeResult Downgrade(XElement resourceXml, ExportVersion exportVersion, IUpgradeMessageLogger logger)
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// Gives each SDataSourceReference a DomainId read from
    /// DataSourceResourceProperties/DataSourceId of the referenced data source resource.
    /// </summary>
    [Component(ComponentLifestyle.SingleInstance)]
    public class DataSourceReferenceAddDomainIdUpgrader : IJObjectUpgradeTransform
    {
        private readonly IResourceXmlProvider resourceXmlProvider;

        public DataSourceReferenceAddDomainIdUpgrader(IResourceXmlProvider resourceXmlProvider)
        {
            this.resourceXmlProvider = resourceXmlProvider;
        }

        public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            string id = json.ValueAs<string>("ResourceId");
            // new Guid throws if ResourceId is null or not a valid Guid string, and that exception
            // leaves Upgrade.
            Guid resourceId = new Guid(id);
            // Overwrites any DomainId the reference already has.
            json["DomainId"] = this.GetDomainId(resourceId);
        }

        private string GetDomainId(Guid resourceId)
        {
            XElement xml = this.resourceXmlProvider.GetResourceXml(resourceId, true);
            if (xml == null)
            {
                // When the provider returns no XML for the id, the empty Guid's string is written
                // as the DomainId instead of failing.
                return Guid.Empty.ToString();
            }

            // The DataSourceId element's text becomes the reference's DomainId as is, with no
            // parsing.
            XElement domainIdElement = xml
                .GetElement("Properties")
                .GetElement("ExtendedProperties")
                .GetElement("DataSourceResourceProperties")
                .GetElement("DataSourceId");

            return domainIdElement.Value;
        }

        public bool CanUpgrade(string qualifiedClassName)
        {
            return qualifiedClassName == "ObmeDor.SerializationModel.SDataSourceReference, ObmeDor.SerializationModel";
        }

        public void Downgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// Same steps as the data source transform, for SPipelineReference, reading
    /// PipelineResourceProperties/PipelineId from the referenced pipeline resource.
    /// </summary>
    [Component(ComponentLifestyle.SingleInstance)]
    public class PipelineReferenceAddDomainIdUpgrader : IJObjectUpgradeTransform
    {
        private readonly IResourceXmlProvider resourceXmlProvider;

        public PipelineReferenceAddDomainIdUpgrader(IResourceXmlProvider resourceXmlProvider)
        {
            this.resourceXmlProvider = resourceXmlProvider;
        }

        public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            string id = json.ValueAs<string>("ResourceId");
            Guid resourceId = new Guid(id);
            json["DomainId"] = this.GetDomainId(resourceId);
        }

        private string GetDomainId(Guid resourceId)
        {
            XElement xml = this.resourceXmlProvider.GetResourceXml(resourceId, true);
            if (xml == null)
            {
                return Guid.Empty.ToString();
            }

            XElement domainIdElement = xml
                .GetElement("Properties")
                .GetElement("ExtendedProperties")
                .GetElement("PipelineResourceProperties")
                .GetElement("PipelineId");

            return domainIdElement.Value;
        }

        public bool CanUpgrade(string qualifiedClassName)
        {
            return qualifiedClassName == "ObmeDor.SerializationModel.SPipelineReference, ObmeDor.SerializationModel";
        }

        public void Downgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// Same steps again for SProcessScriptReference; unlike the other two, the value copied comes
    /// from an element named DomainId under ProcessScriptResourceProperties.
    /// </summary>
    [Component(ComponentLifestyle.SingleInstance)]
    public class ProcessScriptReferenceAddDomainIdUpgrader : IJObjectUpgradeTransform
    {
        private readonly IResourceXmlProvider resourceXmlProvider;

        public ProcessScriptReferenceAddDomainIdUpgrader(IResourceXmlProvider resourceXmlProvider)
        {
            this.resourceXmlProvider = resourceXmlProvider;
        }

        public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            string id = json.ValueAs<string>("ResourceId");
            Guid resourceId = new Guid(id);
            json["DomainId"] = this.GetDomainId(resourceId);
        }

        private string GetDomainId(Guid resourceId)
        {
            XElement xml = this.resourceXmlProvider.GetResourceXml(resourceId, true);
            if (xml == null)
            {
                return Guid.Empty.ToString();
            }

            XElement domainIdElement = xml
                .GetElement("Properties")
                .GetElement("ExtendedProperties")
                .GetElement("ProcessScriptResourceProperties")
                .GetElement("DomainId");

            return domainIdElement.Value;
        }

        public bool CanUpgrade(string qualifiedClassName)
        {
            return qualifiedClassName == "ObmeDor.SerializationModel.SProcessScriptReference, ObmeDor.SerializationModel";
        }

        public void Downgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            throw new NotImplementedException();
        }
    }
}
