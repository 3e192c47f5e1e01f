using System;
using System.ComponentModel;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Xml.XPath;
using Pelvazo.Attributes;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Persistence;
using Pelvazo.Logging;
using Pelvazo.Serialization;
using Pelvazo.Text;

namespace GarmeFen.Core.Resources
{
    /// <summary>
    /// This class can reference three types of resources: persisted, embedded and system.
    /// <list type="bullet">
    /// <item><description><see cref="PersistedResource"/>: A resource stored outside of the resource itself.  Persisted resources are referenced by this class by their id.</description></item>
    /// <item><description><see cref="EmbeddedResource"/>:  A resource embedded inside of a parent resource, typically a <see cref="ComplexResource"/>.</description></item>
    /// <item><description><see cref="SystemResource"/>: A resource used by the system and typically content shipped with BI.  System resource references are serialized to xml.  The resources these references refer to vary by server language localization settings (except for the id, which is fixed).</description></item>
    /// </list>
    ///
    /// On deserialization, the residual state of the resource holds type information, so that a "fake" resource of T may be created.  This is necessary to support object initialization methods that may get called on an object graph prior to access of the resource reference by the deserializer.
    /// </summary>
    /// <typeparam name="T">The type of the resource being referenced</typeparam>
    [Serializable]
    public class ResourceReference<T> : IXmlSerializable, ICloneable, IResourceReference, IResourcePointer where T : Resource
    {
        /// <summary>
        /// Holds the per-kind state (null, instanced, persisted, embedded or system); every
        /// property below reads through it, so swapping it is what redirects the reference.
        /// </summary>
        private IResourceReferenceDetails<T> _resourceReferenceDetails;

        /// <summary>
        /// Only for use by consumers of this class who are unable to supply type T at compile time.
        /// </summary>
        [ForXmlSerializationOnly]
        public ResourceReference()
        {
            // Keeps the type name of T so a reference with nothing behind it still reports its
            // resource type.
            _resourceReferenceDetails = new NullResourceReferenceDetails<T>(typeof(T).Name, null, null);
        }

        /// <summary>
        /// Initialize as a embedded resource.
        /// </summary>
        /// <param name="resource">must not be null</param>
        public ResourceReference([System.Diagnostics.CodeAnalysis.NotNull] T resource) : this(resource, ResourceReferenceType.Embedded)
        {
        }

        /// <summary>
        /// Initialize a persisted or embedded resource. 
        /// </summary>
        /// <param name="resource">must not be null</param>
        /// <param name="referenceType"></param>
        public ResourceReference([NotNull] T resource, ResourceReferenceType referenceType)
        {
            if (resource == null)
            {
                throw new ArgumentNullException(nameof(resource));
            }

            // Memory and System are rejected up front, so only Null, Persisted and Embedded reach
            // the switch below.
            if (referenceType == ResourceReferenceType.Memory)
                throw new ArgumentException("'Memory' is not a valid reference type for ResourceReference<T>. Use MemoryResourceReference instead.", nameof(referenceType));

            if (referenceType == ResourceReferenceType.System)
                throw new ArgumentException("'System' resources references cannot be created here.  Use ResourceReference(id) instead.", nameof(referenceType));

            ReferenceType = referenceType;

            // Persisted references keep the given instance, which need not be stored yet (an
            // uploaded import is opened before it is saved).
            switch (referenceType)
            {
                case ResourceReferenceType.Null:
                    // System content passed in as Null becomes a system reference by id, so it is
                    // never carried around as a live instance.
                    if (resource.IsSystemContent)
                    {
                        _resourceReferenceDetails = new SystemResourceReferenceDetails<T>(resource.Id);
                        // Overrides the value set above so ReferenceType matches the system
                        // details.
                        ReferenceType = ResourceReferenceType.System; ;
                    }
                    else
                        _resourceReferenceDetails = new InstancedResourceReferenceDetails<T>(resource);
                    break;
                case ResourceReferenceType.Persisted:
                    _resourceReferenceDetails = new InstancedResourceReferenceDetails<T>(resource);
                    break;
                case ResourceReferenceType.Embedded:
                    // The resource is wrapped in a DisconnectedResource, which is also what
                    // WriteXml serializes for embedded references.
                    _resourceReferenceDetails = new EmbeddedResourceReferenceDetails<T>(new DisconnectedResource<T>(resource));
                    break;
                case ResourceReferenceType.Weak:
                    _resourceReferenceDetails = new PersistedResourceReferenceDetails<T>(resource.Id, resource.Name);
                    break;
                case ResourceReferenceType.ToConnectionTarget:
                    _resourceReferenceDetails = new InstancedResourceReferenceDetails<T>(resource);
                    break;
            }
        }

        /// <summary>
        /// Initialize to a reference by id.  Only persisted and system resources may be referenced in this manner.  The reference type is automatically
        /// determined based on the availabilty of the resource in the system resource container.
        /// </summary>
        /// <param name="id">id of the resource to reference.</param>
        /// <param name="name">The name of the resource.  Only use for persisted resources.  Ignored for system resources.</param>
        public ResourceReference(Guid id, [CanBeNull] LocalizableString? name = null)
        {
            // The kind is chosen by lookup: an id found among system resources becomes System and
            // the name argument is dropped; any other id is treated as Persisted.
            if (SystemResourceService.Static.GetSystemResourceForRead(id) != null)
            {
                ReferenceType = ResourceReferenceType.System;
                _resourceReferenceDetails = new SystemResourceReferenceDetails<T>(id);
            }
            else
            {
                ReferenceType = ResourceReferenceType.Persisted;
                _resourceReferenceDetails = new PersistedResourceReferenceDetails<T>(id, name);
            }
        }

        /// <summary>
        /// An empty or null type name reads as "NullResource", so ResourceTypeName never returns
        /// null or empty.
        /// </summary>
        public string? ResourceTypeName => _resourceReferenceDetails.ResourceTypeName.NullIfEmpty() ?? "NullResource";

        /// <summary>
        /// The type of reference this object contains.
        /// </summary>
        public ResourceReferenceType ReferenceType { get; private set; }

        Resource IResourceReference.ResourceForWrite => ResourceForWrite;

        /// <summary>
        /// Actual resource data object for write modification.
        /// </summary>
        public T ResourceForWrite => _resourceReferenceDetails.ResourceForWrite;


        Resource IResourceReference.ResourceForRead => ResourceForRead;


        /// <summary>
        /// Actual resource data object in read access.  Hold reference no longer than necessary.
        /// </summary>
        [CanBeNull]
        public T ResourceForRead => _resourceReferenceDetails.ResourceForRead;

        public ResourceProperties ResourceProperties => _resourceReferenceDetails.Properties;

        /// <summary>
        /// Returns true if the resource can be accessed.
        /// </summary>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.MemberNotNullWhen(true, nameof(ResourceForRead))]
        public bool IsUsable => ResourceForRead != null;

        /// <summary>
        /// True if the resource this object refers to exists and is available.  Can be false for persisted resources if the resource has been deleted.
        /// </summary>
        public bool ResourceExists => _resourceReferenceDetails.ResourceExists;

        /// <summary>
        /// The name of the what is being referenced.  Strictly read/only.
        /// </summary>
        public LocalizableString? Name => _resourceReferenceDetails.Name;

        public Guid Id => _resourceReferenceDetails.Id;

        public void RefreshFromPersistence()
        {
            // Only Null references are refreshed; the first details object keeps the cached name,
            // description, type and path, and it is replaced by a plain id lookup only when the
            // resource exists.
            if (ReferenceType == ResourceReferenceType.Null)
            {
                var top = new PersistedResourceReferenceDetails<T>(Id, Name, Description, ResourceTypeName, FolderPath);
                _resourceReferenceDetails = top.ResourceExists ? new PersistedResourceReferenceDetails<T>(Id) : top;
            }
        }

        /// <summary>
        /// Redirect the reference to a persisted resource.
        /// </summary>
        /// <param name="persistedResourceId">Must not be empty.</param>
        public void RedirectToPersistedResource(Guid persistedResourceId)
        {
            ReferenceType = ResourceReferenceType.Persisted;
            _resourceReferenceDetails = new PersistedResourceReferenceDetails<T>(persistedResourceId, Name, Description, ResourceTypeName, FolderPath);
        }

        /// <summary>
        /// Redirect the reference to the system or persisted resource described by the given properties.
        /// </summary>
        public void RedirectToResource(ResourceProperties resourceProperties) 
        {
            // The system flag on the properties decides the kind; the description and folder path
            // are carried only for persisted targets.
            if (resourceProperties.SystemResource)
            {
                ReferenceType = ResourceReferenceType.System;
                _resourceReferenceDetails = new SystemResourceReferenceDetails<T>(resourceProperties.Id,
                    resourceProperties.Name, resourceProperties.ResourceType);
            }
            else
            {
                ReferenceType = ResourceReferenceType.Persisted;
                _resourceReferenceDetails = new PersistedResourceReferenceDetails<T>(resourceProperties.Id,resourceProperties.Name, resourceProperties.Description, resourceProperties.ResourceType, resourceProperties.FolderPath);
            }
        }
        /// <summary>
        /// A null reference converts to null; otherwise the conversion yields the write view, not
        /// the read view.
        /// </summary>
        public static implicit operator T([CanBeNull] ResourceReference<T> resourceReference)
        {
            return resourceReference == null ? default : resourceReference.ResourceForWrite;
        }

        public static bool operator ==(ResourceReference<T> a, ResourceReference<T> b)
        {
            return AreEqual(a, b);
        }

        public static bool operator !=(ResourceReference<T> a, ResourceReference<T> b)
        {
            return !AreEqual(a, b);
        }

        /// <summary>
        /// Equality compares ids only, so two different references with the same id are equal
        /// whatever their reference type.
        /// </summary>
        private static bool AreEqual(ResourceReference<T> a, ResourceReference<T> b)
        {
            if (ReferenceEquals(a, b))
                return true;

            if (a is null || b is null)
                return false;

            return a.Id.Equals(b.Id);
        }

        public override bool Equals(object obj)
        {
            var other = obj as ResourceReference<T>;
            return AreEqual(this, other);
        }

        public override int GetHashCode()
        {
            // All references with an empty id compare equal, yet an empty id falls back to the
            // per-object hash, which can give equal objects different hashes.
            if (Id == Guid.Empty)
                return base.GetHashCode();

            return Id.GetHashCode();
        }

        public override string ToString()
        {
            return $"{Id} ({Name?.Value})";
        }

        #region Serialization

        public XmlSchema? GetSchema()
        {
            return null;
        }

        public object Clone()
        {
            // The details object is cloned, so changing the copy does not redirect the original.
            return new ResourceReference<T>
            {
                ReferenceType = ReferenceType,
                _resourceReferenceDetails = _resourceReferenceDetails.Clone(),
            };
        }

        public void ReadXml(XmlReader reader)
        {
            // Without a ReferenceType attribute the method returns before consuming anything and
            // the reference keeps its constructed state.
            if (reader["ReferenceType"] == null)
                return;

            // An absent Id becomes Guid.Empty, which selects the null details below.
            var id = reader["Id"] != null ? new Guid(reader["Id"]!) : Guid.Empty;
            var resourceTypeName = reader["ResourceTypeName"];
            var svcPath = reader["FolderPath"];
            var referenceType = (ResourceReferenceType) Enum.Parse(typeof(ResourceReferenceType), reader["ReferenceType"]!);

            // Children must be read in the order WriteXml emits them: name, description, embedded
            // resource, then the end element.
            reader.ReadStartElement();

            var nameString = DeserializeLocalizableString(reader);
            var descString = DeserializeLocalizableString(reader);

            var resourceSerializer = new GenericXmlSerializer<DisconnectedResource<T>>();
            var disconnectedResource = resourceSerializer.Deserialize(reader);

            // An optional PersistedObjectReference start element is consumed so ReadEndElement
            // closes the outer element.
            if (reader.IsStartElement(typeof(PersistedObjectReference<T>).XmlElementTypeName()))
            {
                reader.ReadStartElement(typeof(PersistedObjectReference<T>).XmlElementTypeName());
            }

            reader.ReadEndElement();

            ReferenceType = referenceType;

            // if the resource id is empty, this is pointing to nothing, never the less, the state holds type information.
            if (id == Guid.Empty)
                _resourceReferenceDetails = new NullResourceReferenceDetails<T>(resourceTypeName, nameString, null);
            else
            {
                // Unknown or Null kinds with a non-empty id still keep type name, name and folder
                // path.
                _resourceReferenceDetails = referenceType switch
                {
                    ResourceReferenceType.Persisted => new PersistedResourceReferenceDetails<T>(id, nameString,
                        descString, resourceTypeName, svcPath),
                    ResourceReferenceType.Embedded => new EmbeddedResourceReferenceDetails<T>(disconnectedResource!),
                    ResourceReferenceType.System => new SystemResourceReferenceDetails<T>(id, nameString),
                    ResourceReferenceType.Weak => new PersistedResourceReferenceDetails<T>(id, nameString),
                    _ => new NullResourceReferenceDetails<T>(resourceTypeName, nameString, svcPath),
                };
            }
        }

        /// <summary>
        /// WARNING: Does not conform to Root object semantics.  Moves the reader to the end element way too soon.  HOWEVER, the C# XmlSerializer does not revalidate the reader position after calling ReadXml.
        /// </summary>
        /// <param name="reader"></param>
        /// <returns></returns>
        private static LocalizableString? DeserializeLocalizableString(XmlReader reader)
        {
            // Returns null without moving the reader when the current element is not a
            // LocalizableString, so a missing name or description is skipped.
            if (reader.Name != "LocalizableString") return null;
            var serializable = new GenericXmlSerializer<LocalizableString>();
            return serializable.Deserialize(reader);
        }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteAttributeString("ResourceTypeName", ResourceTypeName);
            writer.WriteAttributeString("ReferenceType", ReferenceType.ToString());
            writer.WriteAttributeString("FolderPath", FolderPath);
            // The "B" format writes the id in braces, which the Guid string constructor in ReadXml
            // accepts.
            writer.WriteAttributeString("Id", Id.ToString("B"));

            var nameSerializer = new GenericXmlSerializer<LocalizableString?>();
            nameSerializer.Serialize(writer, Name);

            var descSerializer = new GenericXmlSerializer<LocalizableString?>();
            descSerializer.Serialize(writer, Description);

            // Only embedded references write a resource body; others pass null to the serializer.
            var disconnectedResource = (_resourceReferenceDetails as EmbeddedResourceReferenceDetails<T>)?.DisconnectedResource;
            var resourceSerializer = new GenericXmlSerializer<DisconnectedResource<T>?>();
            resourceSerializer.Serialize(writer, disconnectedResource);
        }

        #endregion

        public string FolderPath => _resourceReferenceDetails.ResourceFolderPath;

        public LocalizableString? Description => _resourceReferenceDetails.Description;
    }
}
