using GarmeFen.Core.Persistence;
using GarmeFen.Core.Resources;
using GarmeFen.Portal.Modules;

namespace GarmeFen.Portal.WebServices.v60;

/// <summary>
/// Puts an uploaded resource into its destination folder: it is saved over the stored resource of the same id when
/// there is one (ResourceService.UploadResource has checked that it has the same type and sits in that folder), and
/// created there otherwise.
/// </summary>
internal class CreateOrSaveResourceCommand
{
    private readonly Folder _destinationFolder;
    private readonly Resource _resource;
    private readonly Resource _existingResource;

    public CreateOrSaveResourceCommand(Folder destinationFolder, Resource resource, Resource existingResource)
    {
        _destinationFolder = destinationFolder;
        _resource = resource;
        _existingResource = existingResource;
    }

    public void Execute()
    {
        _resource.Parent = _destinationFolder;
        FakeInjection.Construct.With<IResourceRepository>(repository =>
        {
            if (_existingResource == null)
                repository.Create(_resource);
            else
                repository.SaveOrCreate(_resource, ResourceRevision.CreateNew);
        });
    }
}
