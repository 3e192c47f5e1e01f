using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using GarmeFen.Core.Cultures;
using GarmeFen.Core.Localization;
using Pelvazo.Serialization;

namespace Pelvazo.Query.CubeModel
{
    /// <summary>
    /// The type is serialized both as XML and as a data contract, and PreviousTypeName keeps the
    /// older type name, so renaming the class or moving its namespace can break stored data.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = "urn:Schemas-Pelvazo-BI-LocalizableString")]
    [DataContract]
    [PreviousTypeName("Pelvazo.CubeModel.LocalizableCubeString")]
    public class LocalizableCubeString : LocalizableString
    {
        public LocalizableCubeString( string value ) : base( value ) {}

        /// <summary>
        /// A null argument gives an empty string with no translations; otherwise the contents of
        /// the given string are copied into this one.
        /// </summary>
        public LocalizableCubeString( LocalizableString value )
        {
            if( value != null )
                CopyContents( value, this );
        }

        /// <summary>
        /// Parameterless constructor, used by Clone and available to serializers.
        /// </summary>
        public LocalizableCubeString() {}

        /// <summary>
        /// Gets the culture information which is appropriate for this translation.
        /// </summary>
        /// <value>The culture information.</value>
        protected override System.Globalization.CultureInfo CurrentCulture { get { return CurrentCultures.Cube; } }

        /// <summary>
        /// Stores the value as the translation for the current cube culture, not the user interface
        /// culture, so the same call can write different entries when the cube culture changes.
        /// </summary>
        public void SetCurrentCultureValue( string value )
        {
            ImportTranslation( CurrentCultureName, value );
        }

        /// <summary>
        /// The translation stored for the current cube culture itself, or null when it has none
        /// (no fall back to the neutral or default culture, unlike Value).
        /// </summary>
        public string CurrentCultureValue => GetValueForCulture( CurrentCultureName );

        /// <summary>
        /// Returns a LocalizableCubeString, so the copy keeps resolving translations against the
        /// cube culture.
        /// </summary>
        public override LocalizableString Clone()
        {
            var c = new LocalizableCubeString();
            CopyContents( this, c );
            return c;
        }
    }
}
