#region Using

using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Xml.Serialization;

using Destructurama.Attributed;

using Serilog;
using Serilog.Context;
using Serilog.Events;

using Pelvazo.Attributes;
using GarmeFen.Core.Cloning;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Security;
using Pelvazo.Collections;
using Pelvazo.Exceptions;
using Pelvazo.Logging;
using Pelvazo.Serialization;
using Pelvazo.Text;

#endregion

namespace GarmeFen.Core.Resources
{
    /// <summary>
    /// Base class for all persisted resources.
    /// </summary>
    [XmlRoot(Namespace = "urn:Schemas-Pelvazo-BI-Resource", ElementName = "Resource")]
    [Serializable]
    [PersistedObjectGetMethod("DereferenceResource")]
    public abstract class Resource : IResource, IPersistedObject, ILoggable
    {
        #region SearchMetadata class

        /// <summary>
        /// Required for serialization
        /// </summary>
        [XmlRoot(Namespace = "urn:Schemas-Pelvazo-BI-Resource")]
        public class SearchMetadata
        {
            public SearchMetadata()
            {
            }

            public SearchProperties Properties { get; set; }

            public List<PersistedObjectReference<IPersistedObject>> ResourceReferences { get; set; }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Every new resource gets a fresh Id, its runtime type name as ResourceType, and matching
        /// Created and Modified times in UTC. The schema version is looked up by type name, so the
        /// resource type must already be known to ResourceTypeManager when the constructor runs.
        /// </summary>
        protected Resource()
        {
            Properties.Id = Guid.NewGuid();
            Properties.ResourceType = ResourceTypeName;
            Properties.Created = DateTime.UtcNow;
            Properties.Modified = DateTime.UtcNow;
            // Stored as a string. LoadResource later compares it with the type's
            // CurrentSchemaVersion, so a resource created here always loads without a version
            // mismatch.
            Properties.SchemaVersion = ResourceTypeManager.GetTypeInfo(ResourceTypeName).CurrentSchemaVersion.ToString();
        }

        protected Resource(string name)
            : this()
        {
            Name = new LocalizableString(name);
        }
        #endregion

        /// <summary>
        /// Builds a resource of a runtime type and then applies the defaults for the given profile.
        /// The type checks run first so a bad type fails with an ArgumentException and never
        /// reaches Activator.
        /// </summary>
        public static Resource CreateDefault(Type type, IOrganizationScopedProfile userProfile, object args = null)
        {
            if (type == null)
            {
                throw new ArgumentNullException(nameof(type));
            }
            if (!type.IsSubclassOf(typeof(Resource)))
            {
                throw new ArgumentException("type must be a Resource.", nameof(type));
            }
            // Activator.CreateInstance(type) needs a public parameterless constructor, so the
            // check looks only for a public one. A type with only a protected constructor is
            // rejected here.
            if (type.GetConstructor(Array.Empty<Type>()) == null)
            {
                throw new ArgumentException("type must have a parameterless constructor.", nameof(type));
            }
            
            var resource = (Resource) Activator.CreateInstance(type);
            resource.ApplyDefaults(userProfile, args);
            return resource;
        }

        /// <summary>
        /// Both arguments may be null. With no profile the resource keeps the default name and gets
        /// no parent.
        /// </summary>
        public virtual void ApplyDefaults([CanBeNull] IOrganizationScopedProfile userProfile, [CanBeNull] object args)
        {
            Name = new LocalizableString(CoreResourceText.NewResourceName);
            // The personal folder wins over the organization's public folder. Parent is left
            // untouched when neither exists, because assigning null would call SetRoot.
            var parentFolder = userProfile?.PersonalFolder?.Value ?? userProfile?.Organization?.PublicFolder;
            if (parentFolder != null)
            {
                Parent = parentFolder;
            }
            // A freshly created resource counts as fully upgraded, so DeferredUpgrade has nothing
            // pending for it.
            DeferredUpgradeVersion = LatestDeferredUpgradeVersion;
        }

        #region Serialized Properties
        public ResourceProperties Properties
        {
            // Created lazily so Properties is never null, even before deserialization assigns it.
            get => _properties ?? (_properties = CreateNewResourceProperties());
            [ForXmlSerializationOnly]
            set
            {
                // A null from the serializer is replaced with fresh properties. ResourceType is
                // always overwritten with the runtime type name, so serialized data cannot give a
                // resource another type name.
                _properties = value ?? CreateNewResourceProperties();
                _properties.ResourceType = ResourceTypeName;
            }
        }
        private ResourceProperties _properties;

        private ResourceProperties CreateNewResourceProperties() =>
            new ResourceProperties
            {
                ExtendedProperties = new SerializableUnknownType<object>(CreateNewExtendedResourceProperties())
            };

        protected virtual object CreateNewExtendedResourceProperties() => null;

        /// <summary>
        /// This is put here so that xml can be serialized for a databse.  The only reason for needing this is so that you can do a concurrency query.
        /// Make sure to check xml view in sql data view and make sure it matches the databse table.
        /// </summary>
        [XmlIgnore]
        public string DatabaseRowVersion
        {
            get => Properties.DatabaseRowVersion;
            set => Properties.DatabaseRowVersion = value;
        }
        #endregion

        /// <summary>
        /// Only direct persisted references, reduced to their Ids and deduplicated. Search metadata
        /// therefore records which items are referenced, not the loaded objects.
        /// </summary>
        private IEnumerable<PersistedObjectReference<IPersistedObject>> ResourceReferencesForSearch => GetPersistedReferences(recursive: false)
            .Select(r => new PersistedObjectReference<IPersistedObject>(r.Id)).Distinct();

        public SerializableDictionary<string, List<UpgradeMessage>> UpgradeLogs { get; set; }

        #region Non-Serialized Properties

        [XmlIgnore]
        public Guid Id
        {
            get => Properties.Id;
            set => Properties.Id = value;
        }

        [XmlIgnore]
        public string UniqueId
        {
            get => Properties.UniqueId;
            set => Properties.UniqueId = value;
        }

        /// <summary>
        /// Prefer Resource.Parent, which does a database fetch.
        /// </summary>
        [XmlIgnore]
        public Guid ParentId => Properties.Parent.Id;

        /// <summary>
        /// Sets/Gets a non-language aware name for this object.
        /// </summary>
        [XmlIgnore]
        public LocalizableString Name
        {
            get => Properties.Name;
            set => Properties.Name = value;
        }

        public string NameConflictKey => Properties.NameConflictKey;

        public string NameConflictFolderPath => Properties.NameConflictFolderPath;

        /// <summary>
        /// Sets/Gets a non-language aware description for this object.
        /// </summary>
        [XmlIgnore]
        public LocalizableString Description
        {
            get => Properties.Description;
            set => Properties.Description = value;

        }

        public string Notes { get; set; }

        /// <summary>
        /// Property which indicates if this is a root object.
        /// </summary>
        [XmlIgnore]
        public bool IsRootResource => Properties.IsRoot;

        /// <summary>
        /// Returns true if this is content provided by the system.
        /// </summary>
        [XmlIgnore]
        public bool IsSystemContent => Properties.SystemResource;

        [XmlIgnore]
        public bool IsReadOnly => Properties.IsReadOnly;

        /// <summary>
        /// Used for upserts and saving imports. Null properties are ignored.
        /// </summary>
        [XmlIgnore]
        [NotLogged]
        public virtual IEnumerable<ResourceProperties> AncestryProperties => Properties.AncestryProperties;

        /// <summary>
        /// Gets the resource's immediate parent's folder path.
        /// </summary>
        [XmlIgnore]
        public string FolderPath => Properties.FolderPath;
        
        [XmlIgnore]
        public string LocalizedFolderPath => Properties.LocalizedFolderPath;            //necessary since LocalizableString Properties.Name screws up searchFilter comparison
        
        /// <summary>
        /// Returns the user that created this resource.
        /// </summary>
        [CanBeNull]
        [XmlIgnore]
        public User CreatedBy
        {
            get => Properties.CreatedBy;
            set => Properties.CreatedBy = value;
        }

        /// <summary>
        /// Used when exporting secured objects and folders.  Indicates that a resource owns its policy (vs. inheriting it) when it is set to false.
        /// </summary>
        [XmlIgnore]
        public bool IsPolicyRoot
        {
            get => Properties.PolicyRoot;
            set => Properties.PolicyRoot = value;
        }

        /// <summary>
        /// Prefer using Organization.GetAndEnsureCanDesignType or GetAndEnsureCanViewType
        /// </summary>
        [Obsolete("Use ResourceOrganizationResolver instead")]
        [XmlIgnore]
        [NotLogged]
        public Organization Organization => (Organization) Policy.Organization;

        /// <summary>
        /// Each call asks the persistence manager for the resource by Id, so avoid calling it in
        /// loops.
        /// </summary>
        [XmlIgnore]
        public bool IsPersisted => PersistenceSettings.Manager.GetResource(Id) != null;

        public DateTime? PersistedModifiedTime => PersistenceSettings.Manager.GetResource(Id)?.Modified;

        [XmlIgnore]
        [NotLogged]
        public Resource Parent
        {
            // Setting null makes this a root resource instead of clearing the parent. Setting a
            // parent copies the parent's policy and marks this resource as inheriting it.
            get => Properties.Parent.Value;
            set
            {
                if (value == null)
                {
                    SetRoot();
                    return;
                }

                // The policy is set before the parent link, and IsPolicyRoot is cleared so the
                // resource does not claim to own the policy it just copied.
                Policy = value.Policy;
                Properties.Parent.Value = value;
                IsPolicyRoot = false;
            }
        }

        /// <summary>
        /// Returns the policy of the parent of this resource, or null if there is no parent.
        /// </summary>
        [XmlIgnore]
        [NotLogged]
        public Policy ParentPolicy
        {
            get
            {
                // The parent is read under the system user so that security checks on the parent
                // do not hide its policy.
                using (new SystemUserContext())
                {
                    if (Parent != null)
                    {
                        return Parent.Policy;
                    }
                }

                return null;
            }
        }

        /// <summary>
        /// Indicates the policy for this object, either included in serialization or inheriting at deserialization/database retrieval see the IsPolicyRoot property and the constructor.
        /// </summary>
        [XmlIgnore]
        [NotLogged]
        public Policy Policy
        {
            // This never returns null; a missing policy yields a new, empty Policy. As a result
            // the null check in ValidateForPersistence cannot fire through this getter.
            get => Properties.Policy.Value ?? new Policy();
            [ForXmlSerializationOnly]
            set => Properties.Policy.Value = value;
        }
        
        [XmlIgnore]
        public Guid PolicyId => Policy.Id;

        /// <summary>
        /// Stores when the object was last modified
        /// </summary>
        [XmlIgnore]
        public DateTime Modified
        {
            get => Properties.Modified;
            protected set => Properties.Modified = value;
        }

        [XmlIgnore]
        public bool IsLicensedToView => StaticSolutionsLicensingProvider.Current.CanView(Properties.SolutionName, Properties.Licensed) && ResourceLicensing.LicensedToView(Properties);

        #endregion

        #region SetRoot
        public void SetRoot(Organization organization)
        {
            SetRoot((Policy)organization.RootPolicy);
        }

        /// <summary>
        /// A root resource has no parent and takes the root policy without owning it.
        /// </summary>
        public void SetRoot(Policy rootPolicy)
        {
            IsPolicyRoot = false;
            Policy = rootPolicy;
            Properties.Parent = null;
        }

        public void SetRoot()
        {
            SetRoot(Organization.Current);
        }
        #endregion

        #region Cloning
        public virtual Resource Clone()
        {
            return Cloner.CloneLikeXml<Resource>(this);
        }

        /// <summary>
        /// Both the clone's Id and the Ids of its embedded resources are replaced, so the copy
        /// shares no identity with the source.
        /// </summary>
        public Resource CloneAndReplaceGuid()
        {
            var clone = Clone();
            clone.Id = Guid.NewGuid();
            ResourceHelper.GenerateNewEmbeddedResourceIds(clone);
            return clone;
        }
        #endregion

        #region Navigation Methods

        #region GetReferences
        public IReadOnlyList<IResourceReference> GetResourceReferences() =>
            GetRequiredResourceReferences().Concat(GetOptionalResourceReferences()).ToArray();

        public virtual IReadOnlyList<IResourceReference> GetRequiredResourceReferences() => Array.Empty<IResourceReference>();
       
        public virtual IReadOnlyList<IResourceReference> GetOptionalResourceReferences() => Array.Empty<IResourceReference>();

        /// <summary>
        /// Recursive to allow resources to remove their optional grandchildren in their overrides. For example JSScript child of JSScript child of RootJSScript for transitive removal of whole tree.
        /// </summary>
        public virtual void RemoveOptionalResourceReferences(IReadOnlyCollection<IResourceReference> references)
        {
        }

        /// <summary>
        /// Embedded references are replaced by their own pointers, recursively, so only persisted
        /// and system pointers are returned. Any other reference type contributes nothing.
        /// </summary>
        public virtual IEnumerable<IResourcePointer> GetResourcePointers() =>
            GetResourceReferences()
                .SelectMany(r => r switch
                {
                    {ReferenceType: ResourceReferenceType.Persisted} => [r],
                    {ReferenceType: ResourceReferenceType.System} => [r],
                    {ReferenceType: ResourceReferenceType.Embedded} => r.ResourceForWrite
                        .GetResourcePointers(),
                    _ => Array.Empty<IResourcePointer>(),
                });
        
        /// <summary>
        /// A persisted reference whose target cannot be resolved is reported as missing. The
        /// sequence is lazy, so every enumeration resolves the references again.
        /// </summary>
        public IEnumerable<IResourceReference> GetMissingPersistedReferences(bool recursive)
        {
            foreach (IResourceReference reference in GetPersistedReferences(recursive))
            {
                if (reference.ResourceForWrite == null)
                    yield return reference;
            }
        }

        /// <summary>
        /// Gets dependent resources as system user.  System user bypasses security, so the user calling this should have permissions to view the dependent resources.
        /// </summary>
        public IEnumerable<Resource> GetDependentResourcesAsSystem(bool recursive)
        {
            // With no organization there is nothing to search, so an empty list is returned
            // instead of calling the service.
            if (Organization == null)
                return Array.Empty<Resource>();

            return InsecureResourceService.Static.GetDependentResources(new OrganizationId(Organization.Id), Id, recursive);
        }
        #endregion

        [XmlIgnore]
        public bool UnsavedChanges { get; private set; }

        public void MarkAsUnsaved()
        {
            // Once marked, the flag stays set without repeating the security check. Users who
            // cannot design this type never get unsaved changes flagged.
            if (UnsavedChanges)
            {
                return;
            }

            if (SecurityService.CanDesignType(Organization, GetType(), User.CurrentUser))
                UnsavedChanges = true;
        }

        public void MarkAsSaved()
        {
            UnsavedChanges = false;
        }

        #endregion

        #region Persistence

        public virtual void ValidateForPersistence()
        {
            // The checks run in order, so an empty name is reported before a missing policy.
            if (Name.IsNullOrEmpty())
            {
                throw new ResourceNameValidationException(NameValidateStatus.Empty);
            }

            if (Policy == null)
            {
                throw new InvalidResourceStateException(
                    "A policy must be set. Resource: " + Name.DefaultCultureValue + "; Folder Path: " + FolderPath,
                    ExceptionText.AdvancedErrorMessage);
            }
        }

        /// <summary>
        /// This validation is used when persisting resources.  For validation such as name, setup, etc., you should implement the individual validation methods.
        /// </summary>
        public virtual void Validate()
        {
            ValidateForPersistence();

            // System content is exempt. Any other resource must belong to the current
            // organization.
            if (!IsSystemContent && Organization.Id != Organization.Current.Id)
            {
                throw new ResourceFromDifferentOrganizationException(
                    "Resource is from a different organization '" + Organization.Name.DefaultCultureValue + "'",
                    CoreResourceText.Error_ResourceFromDifferentOrganization.FormatWith(Organization.Name.Value));
            }
        }
        #endregion

        #region Child Resources

        public IEnumerable<ResourceProperties> GetChildResourceProperties()
        {
            return SecureResourceService.Static.SearchChildResourceProperties(Id, User.CurrentUser);
        }

        public IEnumerable<Resource> GetChildResources()
        {
            return CurrentUserResourceService.Static.SearchChildResources(Id);
        }
        #endregion

        /// <summary>
        /// Serializes the resource-derived object instance.
        /// </summary>
        /// <returns>XML serialization of this instance</returns>
        public XElement Serialize()
        {
            return this.Serialize(ResourceXml.ResourceSerializerNamespaces);
        }

        #region SearchMetadata
        // root element name must match XmlSearchAttribute's xPath attribute value
        public static readonly string SearchMetadataRoot = "SearchMetadata";
        
        /// <summary>
        /// By default all resources will provide these properties for searching.
        /// These properties are part of the resource contract, and as such 
        /// should be stable across version to reduce potential impact of 
        /// reindexing on code deployments.
        ///
        /// root element name must match XmlSearchAttribute's xPath attribute value
        /// </summary>
        public virtual XElement GenerateSearchMetadata()
        {
            var properties = new SearchProperties
            {
                UniqueId = UniqueId,
                Name = Name,
                Description = Description,
                Tags = Properties.Tags,
                TagsUpper = Properties.TagsUpper,
                ResourceType = ResourceTypeName,
                SchemaVersion = Properties.SchemaVersion,
                IsConflicted = Properties.IsConflicted,
                ExtendedProperties = Properties.ExtendedProperties,
                CopilotEnabled = Properties.CopilotEnabled,
                CopilotDescription = Properties.CopilotDescription
            };
            
            return new SearchMetadata
            {
                ResourceReferences = ResourceReferencesForSearch.ToList(),
                Properties = properties
            }.Serialize(ResourceXml.ResourceSerializerNamespaces, SearchMetadataRoot);
        }
        #endregion

        /// <summary>
        /// Only a resource that owns its policy can switch to inheriting one. The security check
        /// runs after the state check, so misuse fails before any permission lookup.
        /// </summary>
        public void InheritPolicy()
        {
            if (!IsPolicyRoot)
            {
                throw new InvalidOperationException("Cannot call InheritPolicy if this resource isn't a root policy Resource: " + Name.Value + "; Folder Path: " + FolderPath);
            }

            SecurityService.EnsureCanManageSecurity(this, User.CurrentUser);

            // For a root resource this is the organization's persisted root policy; otherwise it
            // is the parent's policy.
            Policy = InheritablePolicy;
            IsPolicyRoot = false;
        }

        /// <summary>
        /// Will return the policy that this resource can inherit: the parent's policy, or the organization's root policy for a root resource. This doesn't alter this resource's policy.
        /// </summary>
        public Policy InheritablePolicy => !IsRootResource ? Parent.Policy : Organization.RootPolicy.PersistedValue;

        /// <summary>
        ///Gets persisted references from its primary resource and embedded references and re-sets the persisted references from the database (only the most recent persisted version).
        /// </summary>
        public virtual void RefreshResourceContent()
        {
            // This resource's references are refreshed first, then those inside embedded resources
            // at every depth.
            RefreshPersistedResourceReferences();
            RefreshPersistedResourceReferencesInEmbeddedResources();
        }

        /// <summary>
        /// This doesn't refresh the persisted references in this resource, only those in embedded references.
        /// </summary>
        public void RefreshPersistedResourceReferencesInEmbeddedResources()
        {
            GetEmbeddedReferences(recursive: true)
                .ForEach(rr => rr.ResourceForRead.RefreshPersistedResourceReferences());
        }

        public static Resource DereferenceResource(Guid resourceId)
        {
            // The lookup runs as the system user when the caller is already system, and as the
            // current user otherwise.
            var user = User.CurrentUserIsSystem ? InternalUsers.SystemUser : User.CurrentUser;
            return SecureResourceService.Static.GetResourceForWrite(resourceId, user);
        }

        #region Load
        public static Resource LoadResource(XElement resourceXml)
        {
            // Every log entry written while loading carries the resource Id.
            using (LogContext.PushProperty("ResourceId", ResourceXml.ResourceId(resourceXml)))
            {
                // This never throws. Any failure becomes a NullResource that keeps the original
                // XML and a failure reason.
                try
                {
                    EnsureCanLoad(resourceXml);
                    return ResourceXml.Deserialize(resourceXml);
                }
                catch (ResourceVersionMismatchException exception)
                {
                    // A version that is too old is logged as a warning. A version that is too new,
                    // or any other mismatch, is logged as an error.
                    bool loggerEvenMessage = exception.ComparisonType == ResourceVersionComparison.VersionTooOld;
                    Log.Write(loggerEvenMessage ? LogEventLevel.Warning : LogEventLevel.Error, exception, "Failed to load resource {Resource} due to mismatched schema version", exception.ResourceName);
                    return NullResource.MakeFromFailedXml(resourceXml.ToString(), loggerEvenMessage ? FailureReason.ResourceFromPast : FailureReason.ResourceFromFuture, null);
                }
                catch (Exception exception)
                {
                    Log.Error(exception, "Error loading resource");
                    return NullResource.MakeFromFailedXml(resourceXml.ToString(), FailureReason.Unknown, null);
                }
            }
        }

        private static void EnsureCanLoad(XElement resourceXml)
        {
            string typeName = ResourceXml.ResourceTypeName(resourceXml);
            ResourceTypeInfo typeInfo = ResourceTypeManager.GetTypeInfo(typeName);

            // An unknown type name resolves to NullResourceTypeInfo. Only a resource actually
            // named NullResource is allowed through with that type info.
            if (typeName != "NullResource" && typeInfo is NullResourceTypeInfo)
            {
                throw new UnsupportedResourceTypeException(typeName);
            }

            Version xmlResourceVersion = ResourceXml.GetSchemaVersion(resourceXml);
            // Versions must match exactly; any difference, older or newer, fails the load.
            if (typeInfo.CurrentSchemaVersion != xmlResourceVersion)
            {
                throw ResourceVersionMismatchException.FromResourceXml(resourceXml, typeInfo.CurrentSchemaVersion);
            }
        }
        #endregion

        /// <summary>
        /// This is called after deserialization and will take place of a call to  system onload or the optional overridable OnDeserializedEventHandler method.  This will be different on the server and in plugin.
        /// </summary>
        public virtual void OnDeserialize() { }

        /// <summary>
        /// For packing resources, some resources should be excluded if their supporting resources aren't being included</summary>
        public virtual bool IncludeIfSupporting => true;

        public static Version CurrentVersion => ProductInformation.Current.BuildVersionNumber;

        #region Performance Sensitive

        public void BaseOnLoad(IInsecureResourceService insecureResourceService)
        {
            // A system-user load is skipped here because, as the inline note says, dereferencing
            // performs the deferred upgrade itself.
            if (!User.CurrentUserIsSystem) //getting these when we dereference resource is part of dereference resource
            {
                DeferredUpgrade();
            }

            // Direct embedded resources are loaded first. Each of them recurses into its own
            // embedded resources before this resource's OnLoad runs.
            GetEmbeddedReferences(recursive: false).ForEach(rr => rr.ResourceForRead.BaseOnLoad(insecureResourceService));

            
            OnLoad(insecureResourceService);
            
            ResourceOnLoadHandler.Instance.HandleOnLoad(this);
        }

        /// <summary>
        /// Specifics current state of deferred upgrade, 0 - none, 1 - any JSScript change, 2 - structural change, 3 - database change (which would need to restore to a development version to generate database actions).  This allows resources to know how temporary or permanent a deferred upgrade is.
        /// </summary>
        public int DeferredUpgradeVersion
        {
            get => _deferredUpgradeVersion;
            set
            {
                // The value cannot go past the type's latest version, which is 0 unless a subclass
                // overrides it. Values below it, including negative ones, are accepted.
                if (value > LatestDeferredUpgradeVersion)
                {
                    throw new InvalidOperationException("DeferredUpgradeVersion is higher than latest version");
                }

                _deferredUpgradeVersion = value;
            }
        }
        private int _deferredUpgradeVersion;

        protected virtual int LatestDeferredUpgradeVersion => 0;

        public virtual void DeferredUpgrade() { }
        
        /// <summary>
        /// This occurs on the bi server as soon as a resource is retrieved from the database for the purpose of running server side code. It is not run for dependentResources used to create a try to make a faster tryExport. This also occurs for:
        /// -Editor resources used for viewers (report executableResource and domain object)
        /// Renderers (such as HTMLPage)
        /// Structures (such as Prompts)
        /// Executeable resources (such as scripts)
        /// </summary>
        protected virtual void OnLoad(IInsecureResourceService insecureResourceService)
        {
        }

        public string ResourceTypeName => GetType().Name;
        #endregion

        /// <summary>
        /// Refresshes the specified references to keep them current. Use for resources that are in active development. NOTE: Searching all references for each resource would be too slow, so this requires an explicit list of references to refresh. Manual intervention is required to maintain that list.
        /// </summary>
        public static void RefreshPersistedResourceReferences(IEnumerable<Resource> resources)
        {
            // A single set is shared by all resources, so a reference object seen by several of
            // them is refreshed only once.
            HashSet<IResourceReference> completedReferences = CreateResourceReferenceSet();
            foreach (var resource in resources)
            {
                resource.RefreshPersistedResourceReferences(completedReferences);
            }
        }

        public void RefreshPersistedResourceReferences()
        {
            RefreshPersistedResourceReferences(CreateResourceReferenceSet());
        }

        /// <summary>
        /// Shares a reference set across a collection of resources for efficiency.
        /// </summary>
        void RefreshPersistedResourceReferences(HashSet<IResourceReference> completedReferences)
        {
            // HashSet.Add returns false for a reference already in the set, which makes this
            // filter skip references that were already refreshed.
            foreach (var persistedReference in ResourceReferenceService.GetResourceReferences(this).Where(completedReferences.Add))
            {
                persistedReference.RefreshFromPersistence();
            }
        }

        private static HashSet<IResourceReference> CreateResourceReferenceSet()
        {
            // Identity comparison, so two distinct reference objects to the same target are each
            // refreshed.
            return new HashSet<IResourceReference>(new GenericEqualityComparer<IResourceReference>(ReferenceEquals, r => r.GetHashCode()));
        }

        public IEnumerable<IResourceReference> GetPersistedReferences(bool recursive) =>
            ResourceReferenceService.GetResourceReferences(this, ResourceReferenceType.Persisted,
                recursive: recursive);

        public IEnumerable<IResourceReference> GetRequiredPersistedReferences(bool recursive) =>
            ResourceReferenceService.GetRequiredResourceReferences(this, ResourceReferenceType.Persisted,
                recursive: recursive);

        public IEnumerable<IResourceReference> GetEmbeddedReferences(bool recursive) =>
            ResourceReferenceService.GetResourceReferences(this, ResourceReferenceType.Embedded, recursive: recursive);
        
        public IEnumerable<IResourceReference> GetSystemReferences(bool recursive) =>
            ResourceReferenceService.GetResourceReferences(this, ResourceReferenceType.System, recursive: recursive);

        public override string ToString()
        {
            return GetType().Name + ": " + Name.Value;
        }

        /// <summary>
        /// Equality depends on Id alone. A clone equals its source until CloneAndReplaceGuid gives
        /// it a new Id.
        /// </summary>
        public override bool Equals(object obj)
        {
            var resource = obj as Resource;
            if (resource == null)
            {
                return false;
            }
            return Id == resource.Id;
        }

        public override int GetHashCode()
        {
            return Id.GetHashCode();
        }

        public LogContent GetLogContent()
        {
            LogContent logContent = new LogContent(this.Name.DefaultCultureValue);
            logContent.Add("Id", this.Id);
            logContent.Add("Type", ResourceTypeName);
            return logContent;
        }
    }
}
