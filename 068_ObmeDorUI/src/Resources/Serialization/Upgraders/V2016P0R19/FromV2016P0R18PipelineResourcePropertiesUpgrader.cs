/*
 * Moves pipeline dependency lists in pipeline resource XML from the R18 layout to the R19 layout
 * shown in the class summary. Upgrade rewrites the properties element in place. When the old list
 * element is missing, the element is left untouched.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using GarmeFen.Core.Resources;
using Pelvazo.Collections;
using ObmeDor.Core;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R19
{
    /// <summary>
    /// PELVAZO-2089: change pipeline deps format
    /// <![CDATA[
    /// <PipelineResourceProperties>
    ///   <PipelineDependencyResourceIds>
    ///     <guid>{guid}</guid>
    ///   </PipelineDependencyResourceIds>
    /// </PipelineResourceProperties>
    /// 
    /// <PipelineResourceProperties>
    ///   <PipelineDependencies>
    ///     <DependencyInfo>
    ///       <ResourceId>{guid}</ResourceId>
    ///       <Name />
    ///     </DependencyInfo>
    ///   </PipelineDependencies>
    /// </PipelineResourceProperties>
    /// ]]>
    /// </summary>
    public class FromV2016P0R18PipelineResourcePropertiesUpgrader : LegacyPipelineResourcePropertiesUpgrader
    {
        public override Version FromVersion
        {
            get
            {
                return LegacyModellerVersion.V2016P0R18;
            }
        }

        public override Version ToVersion
        {
            get
            {
                return LegacyModellerVersion.V2016P0R19;
            }
        }

        protected override void Upgrade(Guid pipelineResourceId, XElement pipelineResourcePropertiesElement, JsonObject json)
        {
            // Looked up in the empty namespace only, so a PipelineDependencyResourceIds element in
            // any other namespace is not found and nothing changes.
            XElement oldElement = pipelineResourcePropertiesElement.Element(XNamespace.Get("") + "PipelineDependencyResourceIds");
            if (oldElement != null)
            {
                var pipelineDependenciesElement = new XElement("PipelineDependencies");
                pipelineResourcePropertiesElement.Add(pipelineDependenciesElement);

                // Each child of the old element, whatever its name, becomes one DependencyInfo
                // holding that child's text as ResourceId plus an empty Name, in the same order.
                // Two guid children give two DependencyInfo entries.
                oldElement.Elements()
                    .Select(e => new XElement("ResourceId", e.Value))
                    .Select(e => new XElement("DependencyInfo", e, new XElement("Name")))
                    .ForEach(pipelineDependenciesElement.Add);

                // Removed after its children have been copied, so the properties element ends up
                // holding only the new PipelineDependencies list.
                oldElement.Remove();
            }
        }

        public override ResourceUpgradeResult Downgrade(XElement resourceXml, ExportVersion exportVersion, IUpgradeMessageLogger logger)
        {
            throw new NotImplementedException();
        }
    }
}
