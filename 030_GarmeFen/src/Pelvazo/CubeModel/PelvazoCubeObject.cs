using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using Pelvazo.Attributes;
using GarmeFen.Core.Cloning;
using GarmeFen.Core.Localization;
using Pelvazo.Query.CubeModel;
using Pelvazo.Text;

namespace Pelvazo.CubeModel
{
    /// <summary>
    /// Base implementation for any pelvazo cube object.
    /// </summary>
    /// <seealso cref="ICubeObject" />
    [System.Serializable]
    public abstract class PelvazoCubeObject : ICubeObject
    {
        /// <summary>
        /// Both strings start non-null so the Caption and Description accessors never dereference
        /// null before deserialization fills them.
        /// </summary>
        private LocalizableCubeString _localizableCaption = new();
        private LocalizableCubeString _localizableDescription = new();

        protected PelvazoCubeObject()
        {
        }

        protected PelvazoCubeObject(string caption, string description) : this()
        {
            Caption = caption;
            Description = description;
        }

        /// <inheritdoc />
        public LocalizableCubeString LocalizableCaption
        {
            // Exposed only so the XML serializer can round-trip every culture's text.
            [ForXmlSerializationOnly]
            get => _localizableCaption;
            [ForXmlSerializationOnly]
            set => _localizableCaption = value;
        }

        /// <inheritdoc />
        [System.Xml.Serialization.XmlIgnore]
        public string Caption
        {
            get => LocalizableCaption.Value;
            // An empty or null caption is stored as a single space, so a caption is never empty
            // for the current culture.
            set => LocalizableCaption.SetCurrentCultureValue(value.IsNotEmpty() ? value : " ");
        }

        /// <inheritdoc />
        public LocalizableCubeString LocalizableDescription
        {
            [ForXmlSerializationOnly]
            get => _localizableDescription;
            [ForXmlSerializationOnly]
            set => _localizableDescription = value;
        }

        /// <inheritdoc />
        [System.Xml.Serialization.XmlIgnore]
        public string Description
        {
            get => LocalizableDescription.Value;
            // Unlike Caption, the description accepts null and empty values unchanged.
            [param: AllowNull]
            set => LocalizableDescription.SetCurrentCultureValue(value);
        }

        /// <summary>
        /// True only when a caption exists for the current culture itself, not one taken from
        /// another culture.
        /// </summary>
        public bool LocalizedForCurrentCulture => LocalizableCaption.CurrentCultureValue != null;

        /// <summary>
        /// Never set, used for XML serialization legacy.
        /// </summary>
        /// <remarks>
        /// This has to be defind with a setter, so the designer still serializes.
        /// </remarks>
        [@NoFastCloneAttribute]
        [System.Xml.Serialization.XmlElement("Description")]
        [DefaultValue(null)]
        public string? LegacyDescription
        {
            // Always null so the legacy element is skipped on write; it is read only from older
            // XML.
            get => null;
            set => Description = value;
        }

        /// <summary>
        /// Never set, used for XML serialization legacy.
        /// </summary>
        /// <remarks>
        /// This has to be defind with a setter, so the designer still serializes.
        /// </remarks>
        [@NoFastCloneAttribute]
        [System.Xml.Serialization.XmlElement("Caption")]
        [DefaultValue(null)]
        public string LegacyCaption
        {
            // Reading an old Caption element goes through Caption, so it gets the same space
            // substitution.
            get => null;
            set => Caption = value;
        }
    }
}
