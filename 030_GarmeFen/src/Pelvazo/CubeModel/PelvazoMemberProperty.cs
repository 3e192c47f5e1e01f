/*
 * Describes a property that belongs to a cube level. Its caption and description are localizable
 * strings read and written for the current culture. Equality and hash use only the level unique
 * name and the property name. The public constructors all chain into one private constructor that
 * sets those two fields and the type.
 */
using System;
using Pelvazo.Cryptography;
using GarmeFen.Core.Localization;
using Pelvazo.Query.CubeModel;
using Pelvazo.Utilities;

namespace Pelvazo.CubeModel
{
    [Serializable]
    public class PelvazoMemberProperty : IPelvazoMemberProperty
    {
        public string LevelUniqueName { get; set; }
        public string PropertyName { get; set; }
        private readonly LocalizableCubeString _caption = new LocalizableCubeString();
        private readonly LocalizableCubeString _description = new LocalizableCubeString();
        public PropertyType PropertyType { get; set; }
        /// <summary>
        /// True only for the exact, case-sensitive names "Caption" and "UName".
        /// </summary>
        public bool IsIntrinsicMemberProperty => PropertyName.IsIntrinsicMemberProperty();

        /// <summary>
        /// Zero means the hash has not been computed yet, so a hash that really is zero is computed
        /// again on every call.
        /// </summary>
        private int _hashCode;

        public IPelvazoMemberProperty Clone()
        {
            // Goes through the private constructor that takes the cloned localizable strings
            // directly, so every culture's caption and description is carried over, not only the
            // current culture's.
            return new PelvazoMemberProperty(LevelUniqueName, PropertyName, PropertyType, (LocalizableCubeString)_caption.Clone(), (LocalizableCubeString)_description.Clone());
        }

        public PelvazoMemberProperty() { }

        private PelvazoMemberProperty(string levelUniqueName, string propertyName, PropertyType propertyType, LocalizableCubeString caption,
            LocalizableCubeString description) : this(levelUniqueName, propertyName, propertyType)
        {
            _caption = caption;
            _description = description;
        }

        public PelvazoMemberProperty(string levelUniqueName, string propertyName, string caption = "", string description = "") :
            this(levelUniqueName, propertyName, PropertyType.Regular, caption, description)
        {

        }

        /// <summary>
        /// The caption and description go through the setters, so they are stored only for the
        /// current culture.
        /// </summary>
        public PelvazoMemberProperty(string levelUniqueName, string propertyName, PropertyType propertyType, string caption,
                                 string description) : this(levelUniqueName, propertyName, propertyType)
        {
            Caption = caption;
            Description = description;
        }

        private PelvazoMemberProperty(string levelUniqueName, string propertyName, PropertyType propertyType)
        {
            LevelUniqueName = levelUniqueName;
            PropertyName = propertyName;
            PropertyType = propertyType;
        }

        public string Caption
        {
            get { return _caption.Value; }
            set { _caption.SetCurrentCultureValue(value); }
        }

        /// <summary>
        /// False when the caption has no value for the current culture, even if another culture has
        /// one.
        /// </summary>
        public bool LocalizedForCurrentCulture => _caption.CurrentCultureValue != null;

        public string Description
        {
            get { return _description.Value; }
            set { _description.SetCurrentCultureValue(value); }
        }

        public override bool Equals(object obj)
        {
            // Caption, description and property type are ignored, so the same property with
            // different captions compares equal.
            return obj.IfIs<IPelvazoMemberProperty>((mp) => mp.LevelUniqueName == LevelUniqueName &&
                                                     mp.PropertyName == PropertyName);
        }

        public override int GetHashCode()
        {
            if (_hashCode == 0)
            {
                _hashCode = (int)(LevelUniqueName.GetHashCodeFromString() ^ PropertyName.GetHashCodeFromString());
            }
            return _hashCode;
        }
    }

    public static class PelvazoMemberPropertyExtension
    {
        public static bool IsIntrinsicMemberProperty(this string propertyName)
        {
            return propertyName == "Caption" || propertyName == "UName";
        }
    }
}
