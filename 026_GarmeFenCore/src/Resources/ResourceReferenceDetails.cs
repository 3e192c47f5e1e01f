/*
 * Describes a reference to a resource of type T in three ways behind one interface. One form
 * reports no resource, one wraps a resource object already in memory, and one knows only an id
 * plus optional metadata and fetches the rest from InsecureResourceService.Static on demand. The
 * in-memory and persisted forms copy on write: the first ResourceForWrite access clones the
 * resource, and from then on ResourceForRead and the metadata properties read that clone. Edits
 * are therefore visible through the same details object while the original resource stays
 * unchanged. Cloning either of these two forms yields a PersistedResourceReferenceDetails that
 * keeps the id and metadata but no loaded resource.
 */
using System;
using Pelvazo.Attributes;
using GarmeFen.Core.Localization;

namespace GarmeFen.Core.Resources
{
    [Serializable]
    public partial class NullResourceReferenceDetails<T> : IResourceReferenceDetails<T>
        where T : Resource
    {
        /// <summary>
        /// Always the empty Guid, because this form refers to no resource; the resource accessors,
        /// Properties and Description likewise return null, and ResourceExists is false.
        /// </summary>
        public Guid Id => Guid.Empty;

        /// <summary>
        /// Name, type name and folder path have private setters, so only code of this class can set
        /// them, and they are the only values Clone carries over.
        /// </summary>
        public LocalizableString Name { get; private set; }

        public string ResourceTypeName { get; private set; }

        public T ResourceForRead => null;

        public T ResourceForWrite => null;

        public ResourceProperties Properties => null;

        public bool ResourceExists => false;

        public string ResourceFolderPath { get; private set; }

        public LocalizableString Description => null;

        /// <summary>
        /// Returns another details object of this same kind, not a persisted one, with the same
        /// type name, name and folder path.
        /// </summary>
        public IResourceReferenceDetails<T> Clone() =>
            new NullResourceReferenceDetails<T>(ResourceTypeName, Name, ResourceFolderPath);
    }

    [Serializable]
    public class InstancedResourceReferenceDetails<T> : IResourceReferenceDetails<T>
        where T : Resource
    {
        /// <summary>
        /// Never replaced or written through this class; all edits go to _clonedResource instead.
        /// </summary>
        private readonly T _resource;

        /// <summary>
        /// Null until ResourceForWrite is first read; after that, every read and every metadata
        /// property goes through this copy.
        /// </summary>
        private T _clonedResource;

        public InstancedResourceReferenceDetails([NotNull] T resource)
        {
            // Rejecting null here lets every property below dereference the resource without
            // further checks.
            if (resource == null)
            {
                throw new ArgumentNullException(nameof(resource));
            }

            _resource = resource;
        }

        /// <summary>
        /// Id, Name, Properties, folder path and description all read through ResourceForRead, so
        /// after the first write access they report the clone's values.
        /// </summary>
        public Guid Id => ResourceForRead.Id;

        [NotNull]
        public LocalizableString Name => ResourceForRead.Name;

        /// <summary>
        /// Uses the runtime type of the original resource rather than T, so a subclass instance
        /// reports its own class name.
        /// </summary>
        [NotNull]
        public string ResourceTypeName => _resource.GetType().Name;

        /// <summary>
        /// Gets the resource to read from.
        /// </summary>
        [NotNull]
        public T ResourceForRead => _clonedResource ?? _resource;

        /// <summary>
        /// Gets the resource to write to (creates a copy of it if it hasn't already)
        /// </summary>
        [NotNull]
        public T ResourceForWrite => _clonedResource ?? (_clonedResource = (T)_resource.Clone());

        public ResourceProperties Properties => ResourceForRead.Properties;

        /// <summary>
        /// Always true, because the constructor rejects a null resource.
        /// </summary>
        public bool ResourceExists => true;

        public string ResourceFolderPath => ResourceForRead.FolderPath;

        public LocalizableString Description => ResourceForRead.Description;

        /// <summary>
        /// The copy refers to the resource only by id and metadata and loads it through the
        /// resource service when asked; it does not hold this instance's object or its write clone.
        /// </summary>
        public IResourceReferenceDetails<T> Clone() =>
            new PersistedResourceReferenceDetails<T>(
                Id,
                Name.Clone(),
                Description,
                ResourceTypeName,
                ResourceFolderPath);
    }

    [Serializable]
    public class PersistedResourceReferenceDetails<T> : IResourceReferenceDetails<T>
        where T : Resource
    {
        /// <summary>
        /// Fallback identity only; once a resource or properties are loaded, Id prefers the loaded
        /// Id.
        /// </summary>
        private readonly Guid _id;

        private readonly LocalizableString _name;

        private readonly string _resourceTypeName;

        /// <summary>
        /// Properties last fetched from the service; also the last fallback in CachedProperties.
        /// </summary>
        private ResourceProperties _properties;

        /// <summary>
        /// ??= reloads only while the load keeps returning null. _clonedResource is created once by
        /// ResourceForWrite and then takes precedence over the persisted resource for reads and
        /// metadata.
        /// </summary>
        private T _persistedResource;
        private T _clonedResource;

        /// <summary>
        /// Set by any true ResourceExists result and never cleared; once set, the accessors below
        /// skip the existence call.
        /// </summary>
        private bool _hasEverExisted;

        private readonly string _resourceFolderPath;

        private readonly LocalizableString _resourceDescription;

        /// <summary>
        /// Every metadata argument is optional; a non-null value lets the matching property answer
        /// without a service call until something has been loaded.
        /// </summary>
        public PersistedResourceReferenceDetails(Guid id, [CanBeNull] LocalizableString name = null,
            [CanBeNull] LocalizableString resourceDescription = null,
            [CanBeNull] string resourceTypeName = null, [CanBeNull] string resourceFolderPath = null)
        {
            _id = id;
            _name = name;
            _resourceTypeName = resourceTypeName;
            _resourceFolderPath = resourceFolderPath;
            _resourceDescription = resourceDescription;
        }

        public Guid Id => 
            CachedProperties?.Id ?? _id;

        /// <summary>
        /// Gets the name of the resource, if it is available.<br/><br/>
        /// (<see cref="ResourceExists"/> does NOT need to be true)
        /// </summary>
        [CanBeNull]
        public LocalizableString Name => GetMetadata(p => p.Name, _name);

        [CanBeNull]
        public string ResourceFolderPath => GetMetadata(p => p.FolderPath, _resourceFolderPath);

        [CanBeNull]
        public LocalizableString Description => GetMetadata(p => p.Description, _resourceDescription);

        [CanBeNull]
        public string ResourceTypeName => GetMetadata(p => p.ResourceType, _resourceTypeName);

        /// <summary>
        /// Precedence is loaded properties, then the constructor value, then Properties, which may
        /// query the service. Example: constructed with a name N and nothing loaded, Name returns N
        /// with no call. Constructed without a name, Name reads Properties, which checks existence
        /// and fetches properties, and it returns null if the resource is not found.
        /// </summary>
        private TReturn GetMetadata<TReturn>(Func<ResourceProperties, TReturn> accessor, TReturn defaultValue)
            where TReturn : class
        {
            if (CachedProperties != null)
            {
                return accessor(CachedProperties);
            }
            if (defaultValue != null)
            {
                return defaultValue;
            }
            var props = Properties;
            return props != null ? accessor(props) : null;
        }

        /// <summary>
        /// Gets the resource for read. Will be null if it doesn't exist.
        /// </summary>
        [CanBeNull]
        public T ResourceForRead
        {
            get
            {
                // The || short-circuits, so after the first positive check no existence call is
                // made; a resource that was never found gives null here.
                if (_hasEverExisted || ResourceExists)
                {
                    _persistedResource ??= GetResourceFromPersistence();
                }

                // A write clone, if one was made, is returned so that readers see pending edits.
                return _clonedResource ?? _persistedResource;
            }
        }

        /// <summary>
        /// Gets the resource for write, starting with a copy of the resource.
        /// Will be null if the resource doesn't exist.
        /// </summary>
        [CanBeNull]
        public T ResourceForWrite
        {
            get
            {
                if (_hasEverExisted || ResourceExists)
                {
                    _persistedResource ??= GetResourceFromPersistence();

                    // The clone is made once and reused, so repeated calls return the same object
                    // and edits accumulate on it.
                    if (_clonedResource == null)
                    {
                        _clonedResource = CreateClonedResource();
                    }
                }

                return _clonedResource;
            }
        }

        /// <summary>
        /// The as cast yields null instead of throwing when the loaded resource is not a T;
        /// ResourceForWrite then stays null as well.
        /// </summary>
        private T GetResourceFromPersistence() => InsecureResourceService.Static.GetResourceForRead(Id) as T;

        private T CreateClonedResource() => 
            _persistedResource == null ? null : (T)_persistedResource.Clone();

        public ResourceProperties Properties
        {
            get
            {
                if (_hasEverExisted || ResourceExists)
                {
                    // Reuses any loaded properties, so the service is asked only when nothing is
                    // cached yet.
                    _properties = CachedProperties ?? GetPropertiesFromPersistence();
                }
                return _properties;
            }
        }

        /// <summary>
        /// Looks first at the write clone, then the loaded resource, then fetched properties; null
        /// when nothing has been loaded.
        /// </summary>
        private ResourceProperties CachedProperties => _clonedResource?.Properties ?? _persistedResource?.Properties ?? _properties;

        /// <summary>
        /// Gets whether or not the resource exists
        /// </summary>
        public bool ResourceExists
        {
            get
            {
                // Queries the service on every read; only a positive result is remembered, through
                // _hasEverExisted.
                var resourceExists = InsecureResourceService.Static.ResourceExists(Id);
                _hasEverExisted |= resourceExists;
                return resourceExists;
            }
        }

        private ResourceProperties GetPropertiesFromPersistence() => 
            InsecureResourceService.Static.GetResourceProperties(Id);

        public IResourceReferenceDetails<T> Clone()
        {
            // Reading these properties may itself trigger service calls. The new object receives
            // the current metadata but no loaded resource, clone or existence flag.
            var nameClone = Name?.Clone();
            return new PersistedResourceReferenceDetails<T>(
                Id,
                nameClone,
                Description,
                ResourceTypeName,
                ResourceFolderPath);
        }
    }
}
