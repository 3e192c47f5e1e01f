/*
 * A serializable pairing of a locale name with its LanguageData. It can be converted to and from
 * XML through a single GenericXmlSerializer shared by all instances, and it offers a comparer that
 * treats two languages as equal by name.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using Pelvazo.Collections;
using Pelvazo.Serialization;

namespace GarmeFen.Core.Localization
{
    [Serializable]
    public class Language
    {
        private static GenericXmlSerializer<Language> _serializer = new GenericXmlSerializer<Language>();
        public string LanguageName { get; set; }
        
        public LanguageData ResourceTextXml { get; set; }

        public Language() { }

        /// <summary>
        /// LanguageName is taken from data.Locale, so the name and the data start out consistent.
        /// </summary>
        public Language(LanguageData data)
        {
            LanguageName = data.Locale;
            ResourceTextXml = data;
        }

        /// <summary>
        /// Each read returns a new comparer. It looks only at LanguageName and ignores
        /// ResourceTextXml, so two languages with the same name but different texts count as equal.
        /// </summary>
        public static IEqualityComparer<Language> NameComparer
        {
            get { return new GenericEqualityComparer<Language>(
                (a, b) => a.LanguageName == b.LanguageName, 
                l => l.LanguageName.GetHashCode()); }
        }
        
        public static Language Deserialize(XElement languageXml)
        {
            return _serializer.Deserialize(languageXml.CreateReader());
        }

        public XElement Serialize()
        {
            var doc = new XDocument();
            // The writer is disposed before Root is read, so everything written has been flushed
            // into the document.
            using (var writer = doc.CreateWriter())
            {
                _serializer.Serialize(writer, this);
            }
            return doc.Root;
        }
    }
}
