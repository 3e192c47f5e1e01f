/*
 * Adds publisher fields to a SolutionResource when moving from 2015.0.1 to 2015.0.2; other
 * resource types come back unchanged. The publisher key is taken from the SolutionName attribute
 * of the resource's Properties element and falls back to "Unknown". An existing PublishedBy
 * element is renamed to PublisherName; without one, a PublisherName element holding the key is
 * added.
 */
using System;
using System.Xml.Linq;

using GarmeFen.Core.Persistence;
using GarmeFen.Core.Resources;
using Pelvazo.Exceptions;
using Pelvazo.Text;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.SolutionResource
{
    public class FromV2015P0R02SolutionResourcePublisherUpgrader : ResourceUpgrade
    {
        #region Overrides
        
        public override Version FromVersion
        {
            get { return new Version("2015.0.1");}
        }


        public override Version ToVersion
        {
            get { return new Version("2015.0.2");}
        }


        public override ResourceUpgradeResult Upgrade(XElement resourceXml, IUpgradeMessageLogger logger, IResourceXmlProvider resourceXmlProvider)
        {
            if (ResourceXml.ResourceTypeName(resourceXml) != "SolutionResource")
            {
                return new ResourceUpgradeResult(resourceXml);
            }
        
            string publisherKey = TryGetPublisherKey(resourceXml) ?? "Unknown";
            resourceXml.Add(new XElement("PublisherKey", publisherKey));

            var publishedBy = resourceXml.Element("PublishedBy");
            if (publishedBy != null)
            {
                // Renaming keeps the element's namespace and its value.
                publishedBy.Name = XName.Get("PublisherName", publishedBy.Name.NamespaceName);
            }
            else
            {
                resourceXml.Add(new XElement("PublisherName", publisherKey));
            }
            return new ResourceUpgradeResult(resourceXml);
        }
        
        private static string TryGetPublisherKey(XElement resourceXml)
        {
            try
            {
                // A missing Properties element or SolutionName attribute throws here, and the
                // catch turns that into null.
                return ExtractPublisherKey(resourceXml.Element(XNamespace.Get(@"urn:Schemas-Pelvazo-BI-Resource") + "Properties").Attribute("SolutionName").Value);
            }
            catch (Exception ex)
            {
                // Exceptions for which AlwaysThrow is true are rethrown; all others yield null,
                // which Upgrade replaces with "Unknown".
                if (ex.AlwaysThrow())
                {
                    throw;
                }
                return null;
            }
        }       


        /// <summary>
        /// Example: "A.B.C" gives "B" and "A.B" gives "A"; a name with one part, or with four or
        /// more parts, gives null.
        /// </summary>
        private static string ExtractPublisherKey(string solutionName)
        {
            if (StringExtensions.IsNullOrEmpty(solutionName))
            {
                return null;
            }
            var solutionNameComponents = solutionName.Split('.');
            if (solutionNameComponents.Length == 3)
            {
                return solutionNameComponents[1];
            }
            if (solutionNameComponents.Length == 2)
            {
                return solutionNameComponents[0];
            }
            return null;
        }

        #endregion
    }
}
