/*
 * Adds storage size fields to the WarehouseInfo XML of published model resources between V2024P1
 * and V2025P1, and Downgrade removes the same fields. Each PipelineWarehouseInfo under Pipelines
 * gets six area elements. WarehouseInfo itself gets an empty CustomObjects element, three
 * table-group size elements and UnusedSpace. Every size element comes from CreateSizeElement with
 * Reserved and Used attributes set to 0. Resources of other types, and those without
 * WarehouseInfo, come back unchanged in both directions.
 */
using System;
using System.Xml.Linq;

using GarmeFen.Core.Persistence;
using GarmeFen.Core.Resources;
using ObmeDor.UI.Resources.TypeInfo;
using Pelvazo.Text.Xml;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.ModelResource.V2025P1
{
    public class UpgradeFromV2024P1AddWarehouseInfoFields : ResourceUpgrade
    {
        /// <summary>
        /// WarehouseInfo and every added element are in no namespace, so names built from this
        /// match unqualified elements.
        /// </summary>
        private static readonly XNamespace EmptyNamespace = XNamespace.Get("");
        
        public override Version FromVersion => ModelResourceVersion.V2024P1;
        public override Version ToVersion => ModelResourceVersion.V2025P1;

        public override ResourceUpgradeResult Upgrade(XElement resourceXml, IUpgradeMessageLogger logger, IResourceXmlProvider resourceXmlProvider)
        {
            // The type test runs first, so WarehouseInfo is looked up only on published model
            // resources.
            if(ResourceXml.ResourceTypeName(resourceXml) != "PublishedModelResource")
                return new ResourceUpgradeResult(resourceXml);
            
            var warehouseInfoElement = resourceXml.Element(EmptyNamespace + "WarehouseInfo");
            if(warehouseInfoElement == null)
                return new ResourceUpgradeResult(resourceXml);
            
            // With no PipelineWarehouseInfo children the loop adds nothing, but the
            // WarehouseInfo-level fields below are still added.
            var pipelineWarehouseInfoElements = warehouseInfoElement.GetElement("Pipelines").GetElementsSafe("PipelineWarehouseInfo");
            foreach (var pipelineWarehouseInfoElement in pipelineWarehouseInfoElements)
            {
                // Elements are appended after the existing children without checking whether they
                // are already there, so the input must be V2024P1 XML that does not yet have them.
                pipelineWarehouseInfoElement.Add(CreateSizeElement("Staging"));
                pipelineWarehouseInfoElement.Add(CreateSizeElement("History"));
                pipelineWarehouseInfoElement.Add(CreateSizeElement("Rest"));
                pipelineWarehouseInfoElement.Add(CreateSizeElement("Warehouse"));
                pipelineWarehouseInfoElement.Add(CreateSizeElement("Preview"));
                pipelineWarehouseInfoElement.Add(CreateSizeElement("Processing"));
            }

            warehouseInfoElement.Add(new XElement(EmptyNamespace + "CustomObjects"));
            warehouseInfoElement.Add(CreateSizeElement("RestTables"));
            warehouseInfoElement.Add(CreateSizeElement("SystemTables"));
            warehouseInfoElement.Add(CreateSizeElement("SnapshotTables"));
            // Unlike the size elements, UnusedSpace holds its 0 as element text rather than as
            // Reserved and Used attributes.
            warehouseInfoElement.Add(new XElement(EmptyNamespace + "UnusedSpace", 0)); //0 is the default value

            return new ResourceUpgradeResult(resourceXml);
        }

        /// <summary>
        /// Builds an empty element in no namespace with Reserved="0" and Used="0". For example,
        /// "Rest" yields an empty Rest element with both attributes at 0.
        /// </summary>
        private static XElement CreateSizeElement(string stagingElementName)
        {
            var pipelineWarehouseStagingStorageElement = new XElement(EmptyNamespace + stagingElementName);
            pipelineWarehouseStagingStorageElement.SetAttributeValue(EmptyNamespace + "Reserved", 0);
            pipelineWarehouseStagingStorageElement.SetAttributeValue(EmptyNamespace + "Used", 0);
            return pipelineWarehouseStagingStorageElement;
        }

        /// <summary>
        /// Mirrors Upgrade with the same two guards and removes each added element by name.
        /// </summary>
        public override ResourceUpgradeResult Downgrade(XElement resourceXml, ExportVersion exportVersion, IUpgradeMessageLogger logger)
        {
            if (ResourceXml.ResourceTypeName(resourceXml) != "PublishedModelResource")
                return new ResourceUpgradeResult(resourceXml);

            var warehouseInfoElement = resourceXml.Element(EmptyNamespace + "WarehouseInfo");
            if(warehouseInfoElement == null)
                return new ResourceUpgradeResult(resourceXml);

            var pipelineWarehouseInfoElements = warehouseInfoElement.GetElement("Pipelines").GetElementsSafe("PipelineWarehouseInfo");
            foreach (var pipelineWarehouseInfoElement in pipelineWarehouseInfoElements)
            {
                // ?.Remove skips any element that is missing, so XML that was only partly upgraded
                // still downgrades without a null dereference.
                pipelineWarehouseInfoElement.GetElement("Staging")?.Remove();
                pipelineWarehouseInfoElement.GetElement("History")?.Remove();
                pipelineWarehouseInfoElement.GetElement("Rest")?.Remove();
                pipelineWarehouseInfoElement.GetElement("Warehouse")?.Remove();
                pipelineWarehouseInfoElement.GetElement("Preview")?.Remove();
                pipelineWarehouseInfoElement.GetElement("Processing")?.Remove();
            }

            warehouseInfoElement.GetElement("CustomObjects")?.Remove();
            warehouseInfoElement.GetElement("RestTables")?.Remove();
            warehouseInfoElement.GetElement("SystemTables")?.Remove();
            warehouseInfoElement.GetElement("SnapshotTables")?.Remove();
            warehouseInfoElement.GetElement("UnusedSpace")?.Remove();

            return new ResourceUpgradeResult(resourceXml);
        }
    }
}
