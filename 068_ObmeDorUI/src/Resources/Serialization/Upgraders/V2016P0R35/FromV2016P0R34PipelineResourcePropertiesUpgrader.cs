/*
 * Adds a typed LoaderInfo element to a pipeline resource's XML properties, choosing its form from
 * the $type of the Loader in the pipeline JSON, as the V2016P0R34 to V2016P0R35 step. For the two
 * data-source loaders, the existing SourceInfo element is renamed and reused. The date-settings,
 * pipeline and warehouse-query loaders each get a new empty LoaderInfo appended, and any other
 * loader type leaves the XML unchanged. CreateLoaderInfoElement builds each element from markup,
 * and Downgrade is not supported.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using ObmeDor.Core;
using GarmeFen.Core.Resources;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R35
{
    public class FromV2016P0R34PipelineResourcePropertiesUpgrader
        : LegacyPipelineResourcePropertiesUpgrader
    {
        protected override void Upgrade(
            Guid pipelineResourceId,
            XElement pipelineResourcePropertiesElement,
            JsonObject json)
        {
            var loader = json.ValueAs<JsonObject>("Loader");
            var type = loader.ValueAs<string>("$type");
            if (type == "ObmeDor.SerializationModel.SFromDataSourceTableLoader, ObmeDor.SerializationModel")
            {
                var loaderInfo = CreateLoaderInfoElement("FromDataSourceTableLoaderInfo");
                UpgradeSourceInfoElement(pipelineResourcePropertiesElement, loaderInfo);
            }
            else if (type == "ObmeDor.SerializationModel.SFromDataSourceQueryLoader, ObmeDor.SerializationModel")
            {
                var loaderInfo = CreateLoaderInfoElement("FromDataSourceQueryLoaderInfo");
                var element =  UpgradeSourceInfoElement(pipelineResourcePropertiesElement, loaderInfo);

                // A query loader keeps only the data-source identity. For example, a SourceInfo
                // with DataSourceId, DataSourceName and one other child ends as a LoaderInfo with
                // just the first two. ToList takes a snapshot, so removing children does not
                // disturb the lazy Elements() sequence.
                var childrenToDelete = element.Elements().Where(
                    e => e.Name != "DataSourceId" && e.Name != "DataSourceName").ToList();

                foreach (var child in childrenToDelete)
                {
                    child.Remove();
                }

            }
            else if (type == "ObmeDor.SerializationModel.SFromDateSettingsLoader, ObmeDor.SerializationModel")
            {
                var loaderInfo = CreateLoaderInfoElement("FromDateSettingsLoaderInfo");
                pipelineResourcePropertiesElement.Add(loaderInfo);
            }
            else if (type == "ObmeDor.SerializationModel.SFromPipelineLoader, ObmeDor.SerializationModel")
            {
                var loaderInfo = CreateLoaderInfoElement("FromPipelineLoaderInfo");
                pipelineResourcePropertiesElement.Add(loaderInfo);
            }
            else if (type == "ObmeDor.SerializationModel.SFromWarehouseQueryLoader, ObmeDor.SerializationModel")
            {
                var loaderInfo = CreateLoaderInfoElement("FromWarehouseQueryLoaderInfo");
                pipelineResourcePropertiesElement.Add(loaderInfo);
            }
        }

        private static XElement UpgradeSourceInfoElement(
            XElement pipelineResourcePropertiesElement,
            XElement loaderInfoTemplate)
        {
            // SourceInfo is renamed in place, so its children carry over. The template supplies
            // only its attributes, which include both the type attribute and the namespace
            // declaration for its prefix. SourceInfo must exist, because Element returns null
            // otherwise.
            var sourceInfoElement = pipelineResourcePropertiesElement.Element("SourceInfo");
            sourceInfoElement.Name = "LoaderInfo";
            sourceInfoElement.Add(loaderInfoTemplate.Attributes());
            return sourceInfoElement;
        }

        private static XElement CreateLoaderInfoElement(string loaderInfoType)
        {
            // The prefix is bound to the XML Schema instance namespace, so the attribute is the
            // schema-instance type marker naming the loader info kind.
            var xml = "<LoaderInfo FromV2016P0R34:type=\"" + loaderInfoType +
                      "\" xmlns:FromV2016P0R34=\"http://www.w3.org/2001/XMLSchema-instance\" />";

            return XElement.Parse(xml);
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
            get { return LegacyModellerVersion.V2016P0R34; }
        }

        public override Version ToVersion
        {
            get { return LegacyModellerVersion.V2016P0R35; }
        }
    }
}
