/*
 * Writes resources through the persistence manager, and one singleton serves all four repository
 * interfaces. System methods go straight to persistence. User methods first have the security
 * service check the current user, then reuse the System path. The check always runs against
 * already-stored state: the parent folder for a create or SaveAs, the stored properties for a
 * save, and the given properties for a delete or replace.
 */
using Autofac.AttributeExtensions;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Security;

namespace GarmeFen.Core.Resources;

/// <summary>
/// Saves resources into the persistence manager. The System methods save as the system, unchecked; the others save
/// for the current user, who must be allowed to manage resources where the resource is (its folder when it is new,
/// the destination folder of a SaveAs).
/// </summary>
[SingleInstance(As = new[] { typeof(IResourceRepository), typeof(ISystemResourceRepository), typeof(IPersistedResourceRepository), typeof(IPersistedSystemResourceRepository) })]
public class ResourceRepository : IResourceRepository, ISystemResourceRepository, IPersistedResourceRepository, IPersistedSystemResourceRepository
{
    private readonly IPersistenceManager _persistence;
    private readonly IUserProvider _user;
    private readonly ISecurityService _security;

    public ResourceRepository(IPersistenceManager persistence, IUserProvider user, ISecurityService security)
    {
        _persistence = persistence;
        _user = user;
        _security = security;
    }

    public void SystemCreate(Resource resource) => _persistence.CreateResource(resource);

    public void SystemSave(Resource resource, ResourceRevision revision = ResourceRevision.CreateNew) =>
        _persistence.SaveResource(resource, revision);

    public ResourceOperation SystemSaveOrCreate(Resource resource)
    {
        // The id alone decides, and an existing resource is always saved as a new revision,
        // SystemSave's default.
        if (_persistence.ResourceExists(resource.Id))
        {
            SystemSave(resource);
            return ResourceOperation.Save;
        }
        SystemCreate(resource);
        return ResourceOperation.Create;
    }

    public void SystemMove(Resource resource, Resource parent)
    {
        // A null parent gives an empty reference, leaving the resource without a parent.
        resource.Properties.Parent = parent == null
            ? new PersistedObjectReference<Resource>()
            : new PersistedObjectReference<Resource>(parent.Id);
        SystemSave(resource);
    }

    public void Create(Resource resource)
    {
        // The permission check is on the parent folder, not on the resource being created.
        EnsureCanManageFolder(resource.ParentId);
        SystemCreate(resource);
    }

    public ResourceOperation SaveOrCreate(Resource resource, ResourceRevision revision = ResourceRevision.CreateNew)
    {
        // The check uses the stored copy, so it sees where the resource is now rather than where
        // the incoming object says it is.
        var stored = _persistence.GetResourceProperties(resource.Id);
        if (stored == null)
        {
            Create(resource);
            return ResourceOperation.Create;
        }
        _security.EnsureCanManageResource(stored, _user.User);
        SystemSave(resource, revision);
        return ResourceOperation.Save;
    }

    /// <summary>
    /// The resource becomes the copy: a new id under the destination folder, with the new name and description.
    /// </summary>
    public RemapResult SaveAs(Resource resource, Guid destinationFolderId, string newName, string newDescription)
    {
        EnsureCanManageFolder(destinationFolderId);
        // The passed object is changed in place. Afterwards it holds the new id, parent, name and
        // description, while the original stays stored under originalId.
        var originalId = resource.Id;
        resource.Id = Guid.NewGuid();
        resource.Properties.Parent = new PersistedObjectReference<Resource>(destinationFolderId);
        resource.Name = new Localization.LocalizableString(newName);
        resource.Description = new Localization.LocalizableString(newDescription);
        SystemCreate(resource);
        // The result maps the old id to the new one, e.g. {A -> B}, so callers can repoint
        // references.
        return new RemapResult(new Dictionary<Guid, Guid> { [originalId] = resource.Id });
    }

    // This uses the in-memory Properties, not a fresh read from persistence.
    public void Delete(Resource resource) => Delete(resource.Properties);

    public void Delete(ResourceProperties resourceProperties)
    {
        _security.EnsureCanManageResource(resourceProperties, _user.User);
        _persistence.DeleteResource(resourceProperties, _user.User.UserId);
    }

    public void ReplaceResource(Resource resource, Resource toBeReplaced)
    {
        _security.EnsureCanManageResource(toBeReplaced.Properties, _user.User);
        _persistence.ReplaceResource(resource, toBeReplaced, _user.User.UserId);
    }

    private void EnsureCanManageFolder(Guid folderId)
    {
        // A missing folder throws ArgumentException before anything is written, e.g. a Create
        // whose ParentId names no stored resource.
        var folder = _persistence.GetResourceProperties(folderId)
                     ?? throw new ArgumentException("No folder " + folderId, nameof(folderId));
        _security.EnsureCanManageResource(folder, _user.User);
    }
}
