using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Security;
using Pelvazo.Collections;
using Pelvazo.Serialization;

namespace GarmeFen.Core.Resources
{
    /// <summary>
    /// The header of a resource: what the resource table keeps beside the resource's own XML
    /// (its id, name, type, place in the tree, policy, tags and save history). Stored as the
    /// Resource row's ResourceProperties XML; Parent and Policy are references loaded through
    /// persistence on first use.
    /// </summary>
    [Serializable]
    [XmlRoot(ElementName = "Properties", Namespace = ResourceXml.ResourceNamespace)]
    public class ResourceProperties
    {
        private List<string> _tagList = new List<string>();

        [XmlAttribute]
        public Guid Id { get; set; }

        [XmlAttribute]
        public string UniqueId { get; set; }

        [XmlAttribute]
        public string ResourceType { get; set; }

        [XmlAttribute]
        public string SchemaVersion { get; set; }

        public LocalizableString Name { get; set; } = new LocalizableString();

        public LocalizableString Description { get; set; } = new LocalizableString();

        public bool CopilotEnabled { get; set; }

        public LocalizableString CopilotDescription { get; set; }

        [XmlElement]
        public SerializableUnknownType<object> ExtendedProperties { get; set; }

        /// <summary>
        /// The containing resource; an empty reference (Guid.Empty) for a root resource.
        /// </summary>
        public PersistedObjectReference<Resource> Parent { get; set; } = new PersistedObjectReference<Resource>();

        public PersistedObjectReference<Policy> Policy { get; set; } = new PersistedObjectReference<Policy>();

        /// <summary>
        /// True when the resource owns its policy rather than inheriting its parent's.
        /// </summary>
        [XmlAttribute]
        public bool PolicyRoot { get; set; }

        [XmlAttribute]
        public DateTime Created { get; set; }

        [XmlAttribute]
        public DateTime Modified { get; set; }

        public DateTime? LastSaved { get; set; }

        /// <summary>
        /// When the resource was made as a copy of another (ClipboardService sets it); null otherwise.
        /// </summary>
        public DateTime? CopiedOn { get; set; }

        [XmlIgnore]
        public User CreatedBy { get; set; }

        [XmlIgnore]
        public User ModifiedBy { get; set; }

        [XmlAttribute]
        public bool SystemResource { get; set; }

        [XmlAttribute]
        public bool IsReadOnly { get; set; }

        [XmlAttribute]
        public bool Licensed { get; set; } = true;

        [XmlAttribute]
        public bool UserModified { get; set; }

        [XmlAttribute]
        public bool IsTagRoot { get; set; }

        public string SolutionName { get; set; }

        /// <summary>
        /// Set when a conflicting version came in; null when the resource is not in conflict.
        /// </summary>
        public ResourceConflict Conflict { get; set; }

        [XmlIgnore]
        public bool IsConflicted => Conflict != null;

        [XmlIgnore]
        public string DatabaseRowVersion { get; set; }

        /// <summary>
        /// Filled by the persistence layer's properties queries; unknown (false) otherwise.
        /// </summary>
        [XmlIgnore]
        public bool HasChildren { get; set; }

        [XmlIgnore]
        public bool IsRoot => Parent == null || Parent.Id == Guid.Empty;

        /// <summary>
        /// The tags, kept as one comma-separated attribute (Tags) and its upper-cased form.
        /// </summary>
        [XmlIgnore]
        public IEnumerable<string> TagList
        {
            get => _tagList;
            set => _tagList = (value ?? Enumerable.Empty<string>()).Where(t => !string.IsNullOrWhiteSpace(t)).Distinct().ToList();
        }

        [XmlAttribute]
        public string Tags
        {
            get => string.Join(",", _tagList);
            set => TagList = (value ?? string.Empty).Split(',').Select(t => t.Trim());
        }

        [XmlAttribute]
        public string TagsUpper
        {
            get => Tags.ToUpperInvariant();
            set { }
        }

        /// <summary>
        /// Key under which two resources of one folder clash by name: the invariant name, upper-cased.
        /// </summary>
        [XmlIgnore]
        public string NameConflictKey => (Name?.DefaultCultureValue ?? string.Empty).ToUpperInvariant();

        [XmlIgnore]
        public string NameConflictFolderPath => FolderPath.ToUpperInvariant();

        [XmlIgnore]
        public ResourceProperties ParentProperties => IsRoot ? null : Parent.Value?.Properties;

        /// <summary>
        /// The ancestors' properties, root first.
        /// </summary>
        [XmlIgnore]
        public IEnumerable<ResourceProperties> AncestryProperties =>
            ParentProperties.Iterate(p => p.ParentProperties).TakeWhile(p => p != null).Reverse().ToList();

        [XmlIgnore]
        public string FolderPath => "/" + string.Concat(AncestryProperties.Select(p => p.Name?.DefaultCultureValue + "/"));

        [XmlIgnore]
        public string FolderPathWithName => FolderPath + Name?.DefaultCultureValue;

        [XmlIgnore]
        public string LocalizedFolderPath => "/" + string.Concat(AncestryProperties.Select(p => p.Name?.Value + "/"));

        [XmlIgnore]
        public string LocalizedFolderPathWithName => LocalizedFolderPath + Name?.Value;

        public override string ToString() => $"{ResourceType} {Id} '{Name?.DefaultCultureValue}'";
    }

    /// <summary>
    /// The version a conflict was raised against.
    /// </summary>
    [Serializable]
    public class ResourceConflict
    {
        public DateTime? ConflictVersion { get; set; }
    }
}
