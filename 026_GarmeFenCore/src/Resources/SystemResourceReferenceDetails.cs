/*
 * Reference details for a system resource known by Id, resolved through
 * SystemResourceService.Static. Reads return the service's shared resource until a private clone
 * exists; the first ResourceForWrite call clones the read copy, and later reads and writes both
 * see that clone. Name and ResourceTypeName prefer the service's current properties and fall back
 * to values held in fields when none exist.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics.Contracts;
using GarmeFen.Core.Localization;

namespace GarmeFen.Core.Resources;

/// <summary>
/// Used as the ResourceReferenceDetails for the resource in a SystemResource
/// </summary>
/// <typeparam name="T">The type of the resource</typeparam>
[SuppressMessage("Codecracker", "CC0131", Justification = "Can't use Idistributedcacheable from Pelvazo.Caching.Contract in GarmeFen.Core")]
[Serializable]
public partial class SystemResourceReferenceDetails<T> : IResourceReferenceDetails<T> where T : Resource
{
    private readonly string _resourceTypeName;
    private readonly LocalizableString _name;
    private T _clonedResource;

    public Guid Id { get; private set; }
    public LocalizableString Name { get { return ResourceExists ? Properties.Name : _name; } }
    public string ResourceTypeName { get { return ResourceExists ? Properties.ResourceType : _resourceTypeName; } }

    public T ResourceForRead
    {
        get
        {
            var resource = _clonedResource ?? (T) SystemResourceService.Static.GetSystemResourceForRead(Id);
            return resource;
        }
    }

    public T ResourceForWrite
    {
        get
        {
            // Cloning keeps edits off the shared instance returned by the service; if no resource
            // is found, null is returned and nothing is cached.
            if (_clonedResource == null && ResourceForRead != null)
                _clonedResource = (T) ResourceForRead.Clone();

            return _clonedResource;
        }
    }

    /// <summary>
    /// Looked up on every access, and ResourceExists, Name, ResourceTypeName and Description each
    /// repeat the lookup.
    /// </summary>
    public ResourceProperties Properties => SystemResourceService.Static.GetSystemResourceProperties(Id);

    public bool ResourceExists => Properties != null;

    public string ResourceFolderPath => null;

    public LocalizableString Description
    {
        get
        {
            return ResourceExists ? ResourceForRead.Description : null;
        }
    }

    public IResourceReferenceDetails<T> Clone()
    {
        return new SystemResourceReferenceDetails<T>(Id, Name, null);
    }
}
