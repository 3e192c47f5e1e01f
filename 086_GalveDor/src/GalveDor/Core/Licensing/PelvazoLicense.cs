/*
 * XML form of the legacy license, with its Restrictions read and written by hand through
 * IXmlSerializable. Failure data, grace period and the feature regex are excluded from XML.
 * WriteXml emits one Restrictions element. ReadXml finds that element and rebuilds each
 * restriction through DeserializeRestrictions, which picks the concrete type from the xsi:type
 * attribute among the types listed by XmlInclude on Restriction; entries with an unknown or
 * missing type are skipped.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Pelvazo.Licensing.LicenseRestrictions;

namespace GalveDor.Core.Licensing
{
    /// <summary>
    /// The root element is spelled PelvazoLicence, and that spelling has to stay for existing files
    /// to load.
    /// </summary>
    [XmlRoot(ElementName = "PelvazoLicence")]
    [XmlInclude(typeof(Restriction))]
    [Serializable]
    public class PelvazoLicense : IPelvazoLicense, IXmlSerializable
    {
        public Collection<Restriction> Restrictions { get; set; }

        public PelvazoLicense()
        {
            Restrictions = new Collection<Restriction>();
            FailedRestrictions = new Collection<Restriction>();
        }

        [XmlIgnore]
        public Collection<Restriction> FailedRestrictions { get; }

        [XmlIgnore]
        public string FailureReason { get; set; }

        [XmlIgnore]
        public Regex PermittedFeaturesRegex
        {
            get
            {
                // Built once and cached; later changes to Restrictions, including those made by
                // ReadXml, don't rebuild it.
                if (_permittedFeaturesRegex == null)
                {
                    // With no FeatureRestriction the pattern stays .*, which permits every
                    // feature.
                    var permittedFeatures = ".*";
                    foreach (var restriction in Restrictions.OfType<FeatureRestriction>())
                    {
                        // Each FeatureRestriction overwrites the pattern, so only the last one
                        // counts. Names are joined unescaped as regex syntax: A and B give
                        // ^(A|B)$, and an empty list gives ^()$, which matches only an empty name.
                        permittedFeatures = $"^({string.Join("|", restriction.PermittedFeatures.ToArray())})$";
                    }
                    _permittedFeaturesRegex = new Regex(permittedFeatures);
                }
                return _permittedFeaturesRegex;
            }
        }

        private Regex _permittedFeaturesRegex;

        private IGracePeriod _gracePeriod;

        [XmlIgnore]
        public IGracePeriod GracePeriod
        {
            // Never returns null; a missing or null-assigned period is replaced by a new
            // DaysGracePeriod when read.
            get => _gracePeriod ?? (_gracePeriod = new DaysGracePeriod());
            set => _gracePeriod = value;
        }

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            // Reads forward to the Restrictions start. If no such element exists, the loop runs to
            // the end and the constructor's empty collection stays.
            while (reader.Read())
            {
                if (reader.Name == "Restrictions")
                {
                    var restrictions = DeserializeRestrictions<Restriction>(reader);

                    Restrictions = new Collection<Restriction>(restrictions.ToList());
                    // Consumes the root's end tag after the iterator has finished with
                    // Restrictions, leaving the caller's reader after this license.
                    reader.ReadEndElement();
                    break;
                }
            }
        }

        /// <summary>
        /// Lazy iterator that moves the shared reader as it is enumerated, so it must be enumerated
        /// once and fully for the reader to end up after the Restrictions element.
        /// </summary>
        public static IEnumerable<T> DeserializeRestrictions<T>(XmlReader reader)
        {
            // Captured before Read, because Read moves off the element and IsEmptyElement would
            // then describe a different node.
            var isEmpty = reader.IsEmptyElement;
            // read into Restrictions node
            reader.Read();

            // if Restrictions node is empty stop reading
            if (isEmpty)
            {
                yield break;
            }

            // as long as we are within Restrictions node continue
            while (reader.NodeType != XmlNodeType.EndElement)
            {
                var typeName = reader.GetAttribute("xsi:type");

                Type type = null;

                // try to locate the actual Restriction type
                if (!string.IsNullOrEmpty(typeName))
                {
                    type = RestrictionTypes.FirstOrDefault(t => t.Name == typeName);
                }

                if (type == null)
                {
                    // failed to locate actual restriction type skip to next sibling
                    reader.ReadToNextSibling("Restriction");
                }
                else
                {
                    // Maps the Restriction element name and the type's own name onto the concrete
                    // type, so the serializer reads the element in place.
                    var serializer = new XmlSerializer(type, XmlRootOverride(type, "Restriction"));

                    // deserialize the current XML into the correct Restriction implementation
                    var restriction = (T)serializer.Deserialize(reader);
                    yield return restriction;
                }
            }

            reader.ReadEndElement();
        }

        private static XmlAttributeOverrides XmlRootOverride(Type type, string rootElementName)
        {
            var overrideAttributes = new XmlAttributes()
            {
                XmlRoot = new XmlRootAttribute(rootElementName),
                XmlType = new XmlTypeAttribute(type.Name)
            };

            var sOver = new XmlAttributeOverrides();
            sOver.Add(type, overrideAttributes);

            return sOver;
        }

        public static IEnumerable<Type> RestrictionTypes =>
            _restrictionTypes ??
                (_restrictionTypes = typeof(Restriction).GetCustomAttributes(typeof(XmlIncludeAttribute), false).OfType<XmlIncludeAttribute>().
                    Select(attribute => attribute.Type).ToList());

        private static List<Type> _restrictionTypes;

        public void WriteXml(XmlWriter writer)
        {
            // Declares the xsi prefix on the root, which matches the literal xsi:type name that
            // DeserializeRestrictions looks up.
            writer.WriteAttributeString("xmlns", "xsi", null, "http://www.w3.org/2001/XMLSchema-instance");
            writer.WriteAttributeString("xmlns", "xsd", null, "http://www.w3.org/2001/XMLSchema");
            var s = new XmlSerializer(typeof(Collection<Restriction>), new XmlRootAttribute() { ElementName = "Restrictions" });
            s.Serialize(writer, Restrictions);
        }
    }
}
