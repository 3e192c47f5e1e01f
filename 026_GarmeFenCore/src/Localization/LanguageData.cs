/*
 * Holds one locale and its list of LanguageKey entries, and converts them between objects and XML.
 * Deserialize reads the XML with a shared generic serializer, then takes Locale from the first
 * LanguageKey element that carries a Locale attribute. Serialize writes the same element names by
 * hand, putting Locale on the root or, in export mode, on every LanguageKey element instead.
 * UpdateWith merges another instance's keys into this list, and RemoveInvalidKeys then prunes
 * incomplete keys; LanguageImporter calls them in that order. SerializeForExport turns the
 * export-mode form into indented UTF-8 bytes with an XML declaration.
 */
using System.Text;
using System.Xml;
using Pelvazo.Attributes;
using Pelvazo.Serialization;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Xml.Serialization;
using Pelvazo.Text;
using Pelvazo.Text.Xml;

namespace GarmeFen.Core.Localization
{
    [Serializable]
    [XmlType(ResourceTextXmlElement)]
    public class LanguageData
    {
        [XmlAttribute]
        public string Locale { get; set; }

        [XmlArray(LanguageKeysElement)]
        [XmlArrayItem(LanguageKeyElement, typeof(LanguageKey), IsNullable = false)]
        public List<LanguageKey> Keys
        {
            get
            {
                // The backing list starts out empty, so Keys is not null unless a caller or the
                // serializer assigns null through the setter.
                return _keys;
            }
            [ForXmlSerializationOnly]
            set
            {
                _keys = value;
            }
        }

        //Inserts new keys, updates translated values for existing keys
        //Returns true if any update has been made
        public bool UpdateWith (LanguageData newData)
        {
            var updated = false;
            // The lookup is a snapshot taken before the loop, so keys added during the loop are
            // not found by later incoming keys. Two incoming keys with the same name and no
            // existing match are therefore both appended. SingleOrDefault throws if the existing
            // list already holds two keys with the same name, or with the same name and UniqueId.
            var existingKeys = Keys.ToLookup(k => k.Name);

            // Incoming keys with no translated value are never merged, so an import cannot blank
            // out an existing translation.
            foreach (var newKey in newData.Keys.Where(k => k.TranslatedValue.IsNotEmpty()))
            {
                LanguageKey existingKey;
                if (newKey.UniqueId.IsNotEmpty())
                {
                    //UniqueIds are unique with respect to the key name: find key with the same name
                    //and matching UniqueId
                    existingKey = existingKeys.Contains(newKey.Name) 
                        ? existingKeys[newKey.Name].SingleOrDefault(k => k.UniqueId == newKey.UniqueId) 
                        : null;
                }
                else
                {
                    //Key without UniqueId should always be unique. Find one existing key with matching name
                    existingKey = existingKeys.Contains(newKey.Name) ? existingKeys[newKey.Name].SingleOrDefault() : null;
                }

                // A matched key is overwritten in place only when CanBeUpdatedWith allows it;
                // otherwise nothing changes and the result flag stays as it was.
                if (existingKey!=null)
                {
                    if (existingKey.CanBeUpdatedWith(newKey))
                    {
                        existingKey.ReplaceWith(newKey);
                        updated = true;
                    }
                }
                else
                {
                    // The incoming key object itself is appended, so it is shared with newData
                    // rather than copied.
                    Keys.Add(newKey);
                    updated = true;
                }
            }

            return updated;
        }

        public void RemoveInvalidKeys ()
        {
            // Runs after UpdateWith in the importer, so keys that are new but incomplete are
            // dropped before the language is saved.
            Keys.RemoveAll(k => k.EnglishValue.IsNullOrEmpty() || k.TranslatedValue.IsNullOrEmpty());
        }

        public static LanguageData Deserialize(byte[] languageData)
        {
            // The bytes are parsed into an XElement with default reader settings, then handed to
            // the XElement overload.
            return Deserialize(languageData.DeserializeFromBytes(new XmlReaderSettings()));
        }

        public static LanguageData Deserialize(XElement languageXml)
        {
            if (languageXml == null)
            {
                return null;
            }

            var xmlReader = languageXml.CreateReader();
            // Moves the reader onto the root element so that the serializer starts at
            // ResourceTextXml rather than at the document start.
            xmlReader.MoveToContent();
            var data = _serializer.Deserialize(xmlReader);
            // The export form writes Locale on each LanguageKey rather than on the root, so this
            // search recovers it. When no such element exists, Locale keeps whatever the
            // serializer read from the root attribute.
            var languageKey = languageXml.FindElementWithPath("//" + LanguageKeyElement + "[@" + LocaleAttr + "]");
            if (languageKey != null)
            {
                data.Locale = languageKey.Attribute(LocaleAttr).Value;
            }
            return data;
        }

        public XElement Serialize(bool excelCompatibility = false)
        {
            var xDoc = new XDocument();
            // The XDocument gets its root only after the writer is disposed, which is why the
            // return follows the using block.
            using (var xmlWriter = xDoc.CreateWriter())
            {
                xmlWriter.WriteStartElement(ResourceTextXmlElement);
                // Export mode moves the Locale attribute from the root onto each key element.
                if (!excelCompatibility)
                {
                    xmlWriter.WriteAttributeString(LocaleAttr, Locale);
                }

                xmlWriter.WriteStartElement(LanguageKeysElement);

                foreach (var key in Keys)
                {
                    xmlWriter.WriteStartElement(LanguageKeyElement);
                    if (excelCompatibility)
                    {
                        xmlWriter.WriteAttributeString(LocaleAttr, Locale);
                    }

                    xmlWriter.WriteAttributeString(NameAttr, key.Name);
                    // The bool is written in lower case ("true"/"false"), the form that XML
                    // booleans use, so the serializer can read it back.
                    xmlWriter.WriteAttributeString(CustomAttr, key.Custom.ToString(System.Globalization.CultureInfo.InvariantCulture).ToLowerInvariant());
                    // The UniqueId attribute is left out when it is empty, and on reading it comes
                    // back null or empty.
                    if (key.UniqueId.IsNotEmpty())
                    {
                        xmlWriter.WriteAttributeString(UniqueIdAttr, key.UniqueId.ToString(System.Globalization.CultureInfo.InvariantCulture));
                    }
                    xmlWriter.WriteStartElement(EnglishValueElement);
                    xmlWriter.WriteString(key.EnglishValue);
                    // WriteFullEndElement always writes an explicit closing tag, even when the
                    // value is empty.
                    xmlWriter.WriteFullEndElement();

                    xmlWriter.WriteStartElement(TranslatedValueElement);
                    xmlWriter.WriteString(key.TranslatedValue);
                    xmlWriter.WriteFullEndElement();
                    xmlWriter.WriteFullEndElement(); //end "LanguageKey" element
                }

                xmlWriter.WriteFullEndElement(); //end LanguageKeys element
                xmlWriter.WriteFullEndElement(); //end "ResourceTextXml" element
            }

            return xDoc.Root;
        }

        public byte[] SerializeForExport()
        {
            return Serialize(excelCompatibility: true).SerializeToBytes(
                new XmlWriterSettings
                {
                    OmitXmlDeclaration = false,
                    Indent = true,
                    Encoding = Encoding.UTF8
                }
            );
        }

        /// <summary>
        /// These names match the XmlType, XmlArray and XmlArrayItem attributes above, so the
        /// hand-written output can be read back by _serializer.
        /// </summary>
        private const string ResourceTextXmlElement = "ResourceTextXml";
        private const string LocaleAttr = "Locale";

        private const string LanguageKeysElement = "LanguageKeys";
        private const string LanguageKeyElement = "LanguageKey";
        private const string NameAttr = "Name";
        private const string CustomAttr = "Custom";
        private const string UniqueIdAttr = "UniqueId";
        private const string EnglishValueElement = "EnglishValue";
        private const string TranslatedValueElement = "TranslatedValue";

        private List<LanguageKey> _keys = new List<LanguageKey>();

        private static GenericXmlSerializer<LanguageData> _serializer = new GenericXmlSerializer<LanguageData>();
    }
}
