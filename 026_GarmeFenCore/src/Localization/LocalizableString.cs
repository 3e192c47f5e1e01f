using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Xml.Serialization;

namespace GarmeFen.Core.Localization
{
    /// <summary>
    /// A text with a default-culture value and translations for other cultures, serialized as
    /// CultureStrings (one CultureString a culture, "default" for the default value) and a
    /// Differentiator. A text made from a ResxReference reads the resource of the current UI culture.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = Namespace)]
    public class LocalizableString : ILocalizableString
    {
        public const string Namespace = "urn:Schemas-Pelvazo-BI-LocalizableString";
        public const string DefaultCultureName = "default";

        private readonly Dictionary<string, string> _values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        [NonSerialized] private ResxReference _resx;

        public LocalizableString() : this(string.Empty) { }

        public LocalizableString(string defaultCultureValue)
        {
            _values[DefaultCultureName] = defaultCultureValue ?? string.Empty;
            Differentiator = Guid.NewGuid();
        }

        public LocalizableString(ResxReference resx) : this(resx.InvariantValue)
        {
            _resx = resx;
        }

        public static LocalizableString Empty => new LocalizableString(string.Empty);

        [XmlAttribute]
        public Guid Differentiator { get; set; }

        /// <summary>
        /// Also written as an attribute, where the resource header queries read the name.
        /// </summary>
        [XmlAttribute]
        public string DefaultCultureValue
        {
            get => GetValueForCulture(DefaultCultureName) ?? string.Empty;
            set => ImportTranslation(DefaultCultureName, value ?? string.Empty);
        }

        /// <summary>
        /// The value for the current UI culture: its own translation, then its neutral culture's,
        /// then the default value.
        /// </summary>
        [XmlIgnore]
        public string Value
        {
            get
            {
                if (_resx != null) return _resx.Value;
                var culture = CurrentCulture;
                return GetValueForCulture(culture.Name)
                       ?? (culture.Parent != null ? GetValueForCulture(culture.Parent.Name) : null)
                       ?? DefaultCultureValue;
            }
            set
            {
                // A text without translations changes its default value; a translated one the
                // current culture's translation.
                if (_resx == null && CultureStrings.Length <= 1) SetDefaultCultureValue(value);
                else { _resx = null; ImportTranslation(CurrentCultureName, value ?? string.Empty); }
            }
        }

        /// <summary>
        /// The name of the culture whose translation Value gives: its own, its neutral culture's,
        /// else the default.
        /// </summary>
        [XmlIgnore]
        public string ValueCultureName
        {
            get
            {
                var culture = CurrentCulture;
                if (GetValueForCulture(culture.Name) != null) return culture.Name;
                if (culture.Parent != null && GetValueForCulture(culture.Parent.Name) != null) return culture.Parent.Name;
                return DefaultCultureName;
            }
        }

        /// <summary>
        /// What a listing shows: the current culture's value.
        /// </summary>
        [XmlIgnore]
        public string Display => Value;

        /// <summary>
        /// A text with translations is kept in the database by its displayed value; a plain one by
        /// its default value.
        /// </summary>
        [XmlIgnore]
        public bool ShouldUseDisplayForDatabase => _resx != null || CultureStrings.Length > 1;

        [XmlIgnore]
        public string SerializableDatabaseName => ShouldUseDisplayForDatabase ? Display : DefaultCultureValue;

        [XmlArray("CultureStrings")]
        [XmlArrayItem("CultureString")]
        public CultureString[] CultureStrings
        {
            get
            {
                lock (_values)
                {
                    return _values.Select(v => new CultureString(v.Key, v.Value)).ToArray();
                }
            }
            set
            {
                lock (_values)
                {
                    foreach (var cultureString in value ?? Array.Empty<CultureString>())
                    {
                        _values[cultureString.Culture] = cultureString.Value;
                    }
                }
            }
        }

        public string GetValueForCulture(string cultureName)
        {
            lock (_values)
            {
                return _values.TryGetValue(cultureName ?? DefaultCultureName, out var value) ? value : null;
            }
        }

        public IEnumerable<CultureString> GetAllCultureValues() => CultureStrings;

        public void ImportTranslation(string cultureName, string value)
        {
            lock (_values)
            {
                _values[cultureName] = value;
            }
        }

        /// <summary>Takes one culture's translation out (the default culture value stays).</summary>
        public void RemoveTranslation(string cultureName)
        {
            if (cultureName == DefaultCultureName) return;
            lock (_values)
            {
                _values.Remove(cultureName);
            }
        }

        public void SetDefaultCultureValue(string value)
        {
            _resx = null;
            ImportTranslation(DefaultCultureName, value ?? string.Empty);
        }

        /// <summary>
        /// The culture whose translation Value gives: the user interface culture (a cube text
        /// takes the cube's culture).
        /// </summary>
        protected virtual CultureInfo CurrentCulture => CultureInfo.CurrentUICulture;

        protected string CurrentCultureName => CurrentCulture.Name;

        public virtual LocalizableString Clone()
        {
            var clone = new LocalizableString();
            CopyContents(this, clone);
            return clone;
        }

        /// <summary>
        /// Copies the differentiator, every culture's text and the resource reference.
        /// </summary>
        protected static void CopyContents(LocalizableString from, LocalizableString to)
        {
            to.Differentiator = from.Differentiator;
            to.CultureStrings = from.CultureStrings;
            to._resx = from._resx;
        }

        public override string ToString() => Value;
    }

    /// <summary>
    /// One culture's text of a LocalizableString; LowerValue is kept for case-insensitive search.
    /// </summary>
    [Serializable]
    public class CultureString
    {
        public CultureString() { }

        public CultureString(string culture, string value)
        {
            Culture = culture;
            Value = value;
        }

        [XmlAttribute]
        public string Culture { get; set; }

        [XmlAttribute]
        public string Value { get; set; }

        [XmlAttribute]
        public string LowerValue
        {
            get => Value?.ToLowerInvariant();
            set { }
        }
    }

    /// <summary>
    /// A text of a *Text resource class (its static ResourceManager property) by name.
    /// </summary>
    [Serializable]
    public class ResxReference
    {
        public ResxReference(Type resourceClass, string name)
        {
            ResourceClass = resourceClass;
            Name = name;
        }

        public Type ResourceClass { get; }
        public string Name { get; }

        private ResourceManager Manager =>
            (ResourceManager)ResourceClass.GetProperty("ResourceManager", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)?.GetValue(null);

        public string Value => Manager?.GetString(Name, CultureInfo.CurrentUICulture) ?? Name;

        public string InvariantValue => Manager?.GetString(Name, CultureInfo.InvariantCulture) ?? Name;
    }
}
