/*
 * One translatable entry: a name, an optional UniqueId, the English source text, its translation
 * and two flags. Equality and hashing use only Name and UniqueId, and Distinct in the exporter and
 * key matching in the keys provider rely on this. CanBeUpdatedWith decides whether an incoming key
 * may overwrite this one, and ReplaceWith then copies every field across.
 */
using System.Xml.Linq;
using System.Xml.Serialization;
using Pelvazo.Serialization;
using Pelvazo.Text;

namespace GarmeFen.Core.Localization
{
    [System.Serializable]
    public class LanguageKey
    {
        public LanguageKey(string name, string englishValue, string translatedValue, string uniqueId = null, bool custom = false)
        {
            Name = name;
            UniqueId = uniqueId;
            Custom = custom;
            EnglishValue = englishValue;
            TranslatedValue =  translatedValue;
        }

        [XmlAttribute]
        public string Name { get; set; }

        [XmlAttribute]
        public string UniqueId { get; set; }

        [XmlAttribute]
        public bool Custom { get; set; }

        [XmlAttribute]
        public bool AutoTranslated { get; set; }

        public string EnglishValue { get; set; }
        public string TranslatedValue { get; set; }

        #region constructor

        /// <summary>
        /// Parameterless constructor for XML deserialization. It starts with a null Name and empty
        /// English and translated values.
        /// </summary>
        public LanguageKey()
            : this(null, string.Empty, string.Empty)
        {
        }

        #endregion

        #region LanguageKey members

        public void ReplaceWith (LanguageKey newKey)
        {
            // Name and UniqueId are copied too; in UpdateWith they already match, so only values
            // and flags change there.
            Name = newKey.Name;
            UniqueId = newKey.UniqueId;
            EnglishValue = newKey.EnglishValue;
            TranslatedValue = newKey.TranslatedValue;
            Custom = newKey.Custom;
            AutoTranslated = newKey.AutoTranslated;
        }

        /// <summary>
        /// Refuses a null key, a different name or an empty new translation. With unchanged
        /// English, the translation must differ, and a Custom key accepts only a Custom
        /// replacement. For example, an existing Custom "Gem" meets a non-Custom "Gemme" with the
        /// same English, and the answer is false. With changed English, any different translation
        /// is accepted whatever the flags.
        /// </summary>
        public bool CanBeUpdatedWith (LanguageKey newKey)
        {
            if (newKey == null)
            {
                return false;
            }

            if (Name != newKey.Name)
            {
                return false;
            }

            if (newKey.TranslatedValue.IsNullOrEmpty())
            {
                return false;
            }

            if (EnglishValue == newKey.EnglishValue)
            {
                return (TranslatedValue != newKey.TranslatedValue) && (Custom ? newKey.Custom : true);
            }
            return TranslatedValue != newKey.TranslatedValue;
        }

        public override string ToString ()
        {
            const string posInfo = " UniqueId=";
            return "English: " + EnglishValue + " Translated: " + TranslatedValue + posInfo + UniqueId;
        }
#endregion

        public override bool Equals (object obj)
        {
            if (obj == null)
            {
                return false;
            }
            if (ReferenceEquals(this, obj))
            {
                return true;
            }
            if (obj.GetType() != typeof(LanguageKey))
            {
                return false;
            }

            return Equals((LanguageKey)obj);
        }

        public bool Equals (LanguageKey other)
        {
            if (other == null)
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            // The static object.Equals compares the strings by value, so a null UniqueId and an
            // empty one count as different keys.
            return Equals(other.Name, Name) && Equals(other.UniqueId, UniqueId);
        }

        public override int GetHashCode ()
        {
            // Consistent with Equals: equal Name and UniqueId give equal hashes. The
            // multiplication wraps on overflow in the default unchecked context.
            return (Name != null ? Name.GetHashCode() * Name.Length : 0) + (UniqueId != null ? UniqueId.GetHashCode() : 0);
        }


#region XML Serialisation

        public static LanguageKey Deserialize(XNode languageKeyXml)
        {
            return _serializer.Deserialize(languageKeyXml.CreateReader());
        }

        public XElement Serialize()
        {
            var xDoc = new XDocument();
            using (var xmlWriter = xDoc.CreateWriter())
            {
                _serializer.Serialize(xmlWriter, this);
            }
            return xDoc.Root;
        }

        private static GenericXmlSerializer<LanguageKey> _serializer = new GenericXmlSerializer<LanguageKey>();
#endregion
    }
}
