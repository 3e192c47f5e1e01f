/*
 * This MVC controller, marked for TypeScript service generation, lets a client check a proposed
 * folder name and create a folder under a parent resource. Both actions first load the parent
 * resource for reading through the user resource service. They then pass it to the name validator
 * or to the folder creator.
 */
using Pelvazo.Attributes;
using GarmeFen.Core.Resources;
using Pelvazo.Web.Core.Mvc;
using System;
using System.Web.Mvc;

namespace Pelvazo.Web.Core.Controllers
{
  [TypeScriptService]
  public class NewFolderController : Controller
  {
    private readonly IFolderCreator _folderCreator;
    private readonly IResourceNameValidator _resourceNameValidator;
    private readonly IUserResourceService _resourceService;

    public NewFolderController(IUserResourceService resourceService, IFolderCreator folderCreator, IResourceNameValidator resourceNameValidator)
    {
      // Each dependency is null-checked here, so a missing registration fails when the controller
      // is constructed rather than later inside an action.
      _folderCreator = folderCreator ?? throw new ArgumentNullException(nameof(folderCreator));
      _resourceNameValidator = resourceNameValidator ?? throw new ArgumentNullException(nameof(resourceNameValidator));
      _resourceService = resourceService ?? throw new ArgumentNullException(nameof(resourceService));
    }

    public JsonNetResult<string> IsValidFolderName(Guid parentResourceId, string name)
    {
      var parentResource = _resourceService.GetForRead<Resource>(parentResourceId);
      // The first argument to the validator is passed as null, and the validation result is turned
      // into a message string that is sent back as JSON.
      var validationResult = _resourceNameValidator.Validate(null, parentResource, name).ToMessage();
      return JsonNetResult.Create(validationResult);
    }

    public Guid Create(Guid parentResourceId, string name)
    {
      var parentResource = _resourceService.GetForRead<Resource>(parentResourceId);
      var newFolder = _folderCreator.Create(name, parentResource);
      // Only the new folder's id goes back to the client.
      return newFolder.Id;
    }
  }
}
