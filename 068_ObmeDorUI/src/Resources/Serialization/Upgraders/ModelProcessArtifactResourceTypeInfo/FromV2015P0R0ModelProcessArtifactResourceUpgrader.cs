/*
 * Appends a fixed suffix to every name value of a ModelProcessArtifactResource: the default
 * culture value and each culture string's Value and LowerValue. Resources of other types are
 * returned unchanged. The XML is edited in place, and the same element is returned.
 */
using System.Globalization;
using System.Xml.Linq;
using GarmeFen.Core.Resources;
using Pelvazo.Text.Xml;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.ModelProcessArtifactResourceTypeInfo
{
    public class FromV2015P0R0ModelProcessArtifactResourceUpgrader
    {
        /// <summary>
        /// The suffix is added after an underscore. This form goes into DefaultCultureValue and
        /// Value, and its invariant lowercase form goes into LowerValue.
        /// </summary>
        private const string UpgradeGuid = "CCAA670B808244FC9B242614527AE9AA";

        private static readonly XNamespace CultureStrings = "urn:Schemas-Pelvazo-BI-LocalizableString";

        public XElement Upgrade(XElement resourceXml)
        {
            if (ResourceXml.ResourceTypeName(resourceXml) != "ModelProcessArtifactResource")
            {
                return resourceXml;
            }

            var nameElement = ResourceXml.GetPropertiesElement(resourceXml).Element((XNamespace) "urn:Schemas-Pelvazo-BI-Resource" + "Name");
            var defaultCultureValue = nameElement.GetAttribute("DefaultCultureValue");
            // The null-conditional call skips a missing attribute instead of failing.
            defaultCultureValue?.SetValue(defaultCultureValue.Value + "_" + UpgradeGuid);

            // A Name element without a CultureStrings child makes Element return null, so
            // Elements() throws here.
            foreach(var nameString in nameElement.Element((CultureStrings + "CultureStrings")).Elements())
            { 
                var valueAttribute = nameString.GetAttribute("Value");
                valueAttribute?.SetValue(valueAttribute.Value + "_" + UpgradeGuid);

                valueAttribute = nameString.GetAttribute("LowerValue");
                // The lowercased suffix keeps LowerValue the lowercase form of Value. For example,
                // Value "Run" and LowerValue "run" gain "_" plus the suffix in upper and lower
                // case.
                valueAttribute?.SetValue(valueAttribute.Value + "_" + UpgradeGuid.ToLower(CultureInfo.InvariantCulture));
            }

            return resourceXml;
        }
    }
}
