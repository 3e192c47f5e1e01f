/*
 * Rewrites localizable-string XML from an older layout in place. Every CultureStrings element
 * found under the given root gets a new CultureString child for the culture named default. Its
 * parent gets a newly generated GUID in its Differentiator attribute. FindDefaultCultureValue
 * picks the default value through a fallback chain, and a lower-invariant copy of it is stored
 * next to it.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using Pelvazo.Serialization;

namespace GarmeFen.Core.Localization
{
    public static class LocalizableStringBackwardsCompatibility
    {
        private const string LocalizableStringNamespace = "urn:Schemas-Pelvazo-BI-LocalizableString";

        /// <summary>
        /// Upgrades LocalizableStrings that were saved with the old XML format.
        /// </summary>
        public static void UpgradeLocalizableStrings(XElement xml)
        {
            // Matching depends on CultureStringsXName carrying the namespace, so an unqualified
            // element with the same local name is not upgraded.
            foreach (var cultureStrings in xml.Descendants(CultureStringsXName))
            {
                var localizableString = cultureStrings.Parent;

                AddDefaultCultureString(localizableString, cultureStrings);
                AddDifferentiator(localizableString);
            }
        }

        private static void AddDefaultCultureString(XElement localizableString, XElement cultureStrings)
        {
            var defaultValue = FindDefaultCultureValue(localizableString, cultureStrings);

            var newChildElement = new XElement(CultureStringXName);
            newChildElement.SetAttributeValue("Culture", "default");
            newChildElement.SetAttributeValue("Value", defaultValue);
            newChildElement.SetAttributeValue("LowerValue", defaultValue.ToLowerInvariant());

            cultureStrings.Add(newChildElement);
        }

        /// <summary>
        /// Tries these in order: the parent's DefaultCultureValue attribute, then the Value of the
        /// first child whose Culture equals the parent's DefaultCulture, then the Value of the
        /// first child at all, then an empty string. Example: DefaultCulture en with children
        /// en=Hello and fr=Bonjour gives Hello, stored with LowerValue hello.
        /// </summary>
        private static string FindDefaultCultureValue(XElement localizableString, XElement cultureStrings)
        {
            var equivalentDefaultValue = localizableString.AttributeValue("DefaultCultureValue");

            if (equivalentDefaultValue == null)
            {
                var defaultCulture = localizableString.AttributeValue("DefaultCulture");

                equivalentDefaultValue = cultureStrings.Elements()
                    .Where(e => e.AttributeValue("Culture") == defaultCulture)
                    .Select(e => e.AttributeValue("Value"))
                    .FirstOrDefault();
            }

            if (equivalentDefaultValue == null)
            {
                equivalentDefaultValue = cultureStrings.Elements()
                    .Select(e => e.AttributeValue("Value"))
                    .FirstOrDefault();
            }

            if (equivalentDefaultValue == null)
            {
                equivalentDefaultValue = String.Empty;
            }

            return equivalentDefaultValue;
        }

        private static void AddDifferentiator(XElement localizableString)
        {
            localizableString.SetAttributeValue("Differentiator", Guid.NewGuid().ToString());
        }
        
        private static readonly XNamespace XmlTranslationNamespace = LocalizableStringNamespace;
        private static readonly XName CultureStringsXName = XmlTranslationNamespace + "CultureStrings";
        private static readonly XName CultureStringXName = XmlTranslationNamespace + "CultureString";
    }
}
