/*
 * Records on a model analytics resource the chain of folder names from its outermost ancestor down
 * to its direct parent, moving it from V2016P1R00 to V2018P1. GetAncestors walks Properties/Parent
 * Ids upward through the resource XML provider. Upgrade reverses that chain and takes each
 * ancestor's default-culture name. It joins the names with backslashes and appends the result as a
 * ModelResourcePathInReferences element. The prerequisites require model resources and folders to
 * reach the listed versions first, since their XML is read here.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Resources;
using ObmeDor.UI.Resources.TypeInfo;
using Pelvazo.Text;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.ModelAnalyticsResource.V2018P1
{
    public class FromV2016P1R00ModelResourcePathInReferencesUpgrader : ResourceUpgrade
    {
        public override Version FromVersion => ModelAnalyticsResourceVersion.V2016P1R00;

        public override Version ToVersion => ModelAnalyticsResourceVersion.V2018P1;

        public override IEnumerable<VersionSpecificResource> Prerequisites
        {
            get
            {
                return new[]
                {
                    new VersionSpecificResource(
                        "ModelResource",  ModelResourceVersion.V2018P2),
                    new VersionSpecificResource(
                        "Folder",  new Version(4,0))
                };
            }
        }

        public override ResourceUpgradeResult Upgrade(XElement resourceXml, IUpgradeMessageLogger logger, IResourceXmlProvider resourceXmlProvider)
        {
            // Reverse turns the nearest-first order into outermost-first. For example, parent
            // "Sales" under "Reports" under "Root" yields "Root\Reports\Sales". The resource's own
            // name is not included.
            var parentFolders = GetAncestors(resourceXml, resourceXmlProvider).Reverse().Select(r =>
                r.Element(ResourceNamespace + "Properties").Element(ResourceNamespace + "Name").Attribute("DefaultCultureValue").Value);

            // The new element is created in no namespace, unlike the Properties lookups, and is
            // appended without checking for an existing one.
            resourceXml.Add(new XElement("ModelResourcePathInReferences", parentFolders.Join(@"\")));

            return new ResourceUpgradeResult(resourceXml);
        }

        private static IEnumerable<XElement> GetAncestors(XElement resourceXml, IResourceXmlProvider resourceXmlProvider)
        {
            // Already visited ancestor Ids stop the walk, so a cyclic parent chain ends instead of
            // looping forever.
            var ancestryIds = new HashSet<Guid>();
            var parentId = GetParentId(resourceXml);
            // A Guid.Empty parent Id marks the top of the chain.
            while (parentId != Guid.Empty)
            {
                var parentXml = resourceXmlProvider.GetResourceXml(parentId);
                // A parent that cannot be loaded also ends the walk, so only the ancestors found
                // so far make up the path.
                if (parentXml == null || ancestryIds.Contains(parentId)) // return if null or we're in a loop
                {
                    yield break;
                }

                ancestryIds.Add(parentId);
                // The next Id is read before yielding, so ancestors come out nearest first.
                parentId = GetParentId(parentXml);

                yield return parentXml;
            }
        }

        /// <summary>
        /// Throws a NullReferenceException if Properties, Parent or the Id attribute is missing.
        /// Guid.Parse throws a FormatException if Id is not a GUID.
        /// </summary>
        private static Guid GetParentId(XElement resourceXml)
        {
            return
                Guid.Parse(
                    resourceXml.Element(ResourceNamespace + "Properties")
                        .Element(ResourceNamespace + "Parent")
                        .Attribute("Id").Value);
        }

        private static XNamespace ResourceNamespace => XNamespace.Get("urn:Schemas-Pelvazo-BI-Resource");

        public override ResourceUpgradeResult Downgrade(XElement resourceXml, ExportVersion exportVersion, IUpgradeMessageLogger logger)
        {
            throw new NotImplementedException();
        }
    }
}
