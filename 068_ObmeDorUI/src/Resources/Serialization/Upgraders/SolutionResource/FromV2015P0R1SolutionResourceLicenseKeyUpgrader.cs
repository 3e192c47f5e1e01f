/*
 * Copies a SolutionResource's name into a new SolutionNameForLicensing element when moving from
 * 2015.0.1 to 2015.0.2; other resource types come back unchanged.
 */
using System;
using System.Xml.Linq;

using GarmeFen.Core.Persistence;
using GarmeFen.Core.Resources;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.SolutionResource
{
    public class FromV2015P0R1SolutionResourceLicenseKeyUpgrader : ResourceUpgrade
    {
        #region Overrides
        
        public override Version FromVersion
        {
            get { return new Version("2015.0.1"); }
        }


        public override Version ToVersion
        {
            get { return new Version("2015.0.2"); }
        }
        
        
        public override ResourceUpgradeResult Upgrade(XElement resourceXml, IUpgradeMessageLogger logger, IResourceXmlProvider resourceXmlProvider)
        {
            if (ResourceXml.ResourceTypeName(resourceXml) != "SolutionResource")
            {
                return new ResourceUpgradeResult(resourceXml);
            }

            XNamespace localizableStringNamespace = XNamespace.Get(@"urn:Schemas-Pelvazo-BI-LocalizableString");
           
            XNamespace resourceNamespace = XNamespace.Get(@"urn:Schemas-Pelvazo-BI-Resource");
            
            // Follows Properties, Name, CultureStrings and CultureString in their namespaces.
            // Element returns the first match, so only the first culture's Value is used, and a
            // missing step throws NullReferenceException.
            var solutionName = resourceXml.Element(resourceNamespace + "Properties")
                               .Element(resourceNamespace + "Name")
                               .Element(localizableStringNamespace + "CultureStrings")
                               .Element(localizableStringNamespace + "CultureString")
                               .Attribute("Value").Value;
            resourceXml.Add(new XElement("SolutionNameForLicensing", solutionName));
            
            return new ResourceUpgradeResult(resourceXml);
        }

        #endregion
    }
}
