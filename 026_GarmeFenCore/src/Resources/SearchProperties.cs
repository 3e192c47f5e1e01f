using System;
using System.Xml.Serialization;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Resources.Serialization;
using Pelvazo.Serialization;

namespace GarmeFen.Core.Resources
{
    /// <summary>
    /// Similar to ResourceProperties, but with fewer properties.  Used as the base class for resource headers that are saved in the 'From Search' folder.
    /// </summary>
    [Serializable]
    [XmlRoot(ElementName = "Properties", Namespace = ResourceXml.ResourceNamespace)]
    public class SearchProperties
    {
        /// <summary>
        /// Unique Id of the saved header
        /// </summary>
        [XmlAttribute]
        public string UniqueId { get; set; }

        /// <summary>
        /// The name of the type of resource.
        /// </summary>
        [XmlAttribute]
        public string ResourceType { get; set; }

        // this is the version of the resource Schema that aligns tags with a resource
        // This is separate from the Resource schema for a couple of reasons
        // 1. The properties header can be created independently of the resource, meaning that the header might be created after the original header export occurs
        // 2. The header might get imported as part of a batch with the resource that goes with it, that *other* resource's schema version may be different and/or set later on in the same import
        [XmlAttribute]
        public string SchemaVersion { get; set; }

        // containts the un-uppercased comma delimited list of tags
        [XmlAttribute]
        public string Tags { get; set; }

        /// <summary>
        /// Upper-cased form of Tags, kept alongside the original.
        /// </summary>
        [XmlAttribute]
        public string TagsUpper { get; set; }

        /// <summary>
        /// The Name (for the invariant culture) shows up in the searchInfo header as the name of the resource being indexed for search
        /// </summary>
        public LocalizableString Name { get; set; }

        /// <summary>
        /// The Description (for the invariant culture) shows up in the searchInfo header as the description of the resource being indexed for search
        /// </summary>
        public LocalizableString Description { get; set; }

        /// <summary>
        /// Serialized as an element, not an attribute, because it has no XmlAttribute.
        /// </summary>
        public bool CopilotEnabled { get; set; }

        public LocalizableString CopilotDescription { get; set; }
        
        /// <summary>
        /// Holds arbitrary extra data whose type is not fixed by this class.
        /// </summary>
        [XmlElement]
        public SerializableUnknownType<object> ExtendedProperties { get; set; }

        /// <summary>
        /// Serialized as an attribute, so it round-trips as "true" or "false" on Properties.
        /// </summary>
        [XmlAttribute]
        public bool IsConflicted { get; set; }
    }
}
