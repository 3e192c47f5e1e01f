/*
 * Checks resources before saving and reports the outcome to the TypeScript client.
 * ValidateBeforeSave finds the resource in an open pane of the current page and runs the
 * resource's own validation. ValidateSaveAs checks the new name, then asks
 * IResourceSaveAsValidator whether the pane's resource may be saved into the chosen folder, and
 * maps the resulting status to an action and a message. Both depend on GetResourcePane, so the
 * resource must be open in a pane on the page identified by PageKey.Current.
 */
using System.Linq;
using System.Web.Mvc;
using Controller = System.Web.Mvc.Controller;
using Pelvazo.Attributes;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using GarmeFen.Portal.Controls;
using GarmeFen.Portal.Controls.UserControls;
using GarmeFen.Portal.Controls.UserControls.ModalPopups;
using Pelvazo.Web.Core.Mvc;

#nullable enable

namespace GarmeFen.Portal.Controllers
{
    [TypeScriptService]
    public class ResourceSaveController : Controller
    {
        private readonly ISecureResourceService _secureResourceService;
        private readonly IUserProvider _userProvider;
        private readonly IResourceSaveAsValidator _saveAsValidator;
        private readonly ResourceNameValidator _resourceNameValidator;

        public ResourceSaveController(
            ISecureResourceService secureResourceService, 
            IUserProvider userProvider, 
            IResourceSaveAsValidator saveAsValidator,
            ResourceNameValidator resourceNameValidator)
            : base()
        {
            _secureResourceService = secureResourceService;
            _userProvider = userProvider;
            _saveAsValidator = saveAsValidator;
            _resourceNameValidator = resourceNameValidator;
        }

        /// <summary>
        /// Resolved again from PageKey.Current on every access rather than cached.
        /// </summary>
        protected static MultipaneViewController PaneController => MultipaneViewController.ForPageKey(PageKey.Current);

        [HttpGet]
        public JsonNetResult<PreSaveValidation> ValidateBeforeSave(System.Guid resourceId)
        {
            if (GetResourcePane(resourceId) is { } resourcePane)
            {
                return JsonNetResult.CreateForTypeScript(BuildValidationResult(resourcePane.ResourceReference.ResourceForRead));
            }

            // No matching pane: the result is invalid, with no message and no id.
            return JsonNetResult.CreateForTypeScript(new PreSaveValidation(false, null, null));
        }

        private static PreSaveValidation BuildValidationResult(Resource resource)
        {
            // Only name and state validation exceptions become results; any other exception type
            // propagates to the caller.
            try
            {
                resource.Validate();
                // On success the id is the resource's own when it is already persisted, and
                // otherwise its parent's.
                return new PreSaveValidation(true, null, resource.IsPersisted ? resource.Id : resource.ParentId);
            }
            catch (ResourceNameValidationException x)
            {
                return new PreSaveValidation(false, x.Message, null);
            }
            catch (InvalidResourceStateException x)
            {
                return new PreSaveValidation(false, x.Message, null);
            }
        }

        [HttpGet]
        public JsonNetResult<SaveValidation> ValidateSaveAs(System.Guid targetResourceId, System.Guid destinationFolderId, string resourceName)
        {
            // The name is checked before any resource lookup, so an invalid name fails with its
            // own message without touching the pane or the folder.
            if (_resourceNameValidator.ValidateResourceName(resourceName) is var nameValidateStatus
                and not NameValidateStatus.Success)
            {
                // The name is invalid, exit early
                return JsonNetResult.CreateForTypeScript(new SaveValidation(SaveValidationAction.Failed, nameValidateStatus.ToMessage()));
            }

            var targetResource = GetResourcePane(targetResourceId).ResourceReference.ResourceForRead;
            // The destination folder is read on behalf of the current user.
            var destinationFolder = _secureResourceService.GetResourceForRead(destinationFolderId, _userProvider.User);
            var saveResult = _saveAsValidator.ValidateSaveAs(targetResource, destinationFolder, resourceName);

            return JsonNetResult.CreateForTypeScript(CreateSaveValidation(saveResult));
        }

        private SaveValidation CreateSaveValidation(ValidateSaveResult result)
        {
            // Example: Overwrite becomes ConfirmationRequired, so the client must confirm before
            // saving; every status other than Success and Overwrite fails.
            var action = result.Status switch
            {
                ValidateSaveStatus.Success => SaveValidationAction.Succeeded,
                ValidateSaveStatus.Overwrite => SaveValidationAction.ConfirmationRequired,
                _ => SaveValidationAction.Failed,
            };

            // These five statuses get fixed popup text; any other status, success included, keeps
            // the validator's own message.
            var message = result.Status switch
            {
                ValidateSaveStatus.NoAccess => ModalPopupText.MessageBoxText_UserDoesNotHavePermissionNew,
                ValidateSaveStatus.CannotOverwrite => ModalPopupText.MessageBoxText_CannotReplaceResource,
                ValidateSaveStatus.SystemContent => ModalPopupText.MessageText_CannotOverwriteSystemContent,
                ValidateSaveStatus.ReadOnlyContent => ModalPopupText.MessageText_CannotOverwriteReadOnlyContent,
                ValidateSaveStatus.DestinationNoLongerExists => ModalPopupText.MessageBoxText_SelectedDestinationNoLongerExists,
                _ => result.Message
            };

            return new SaveValidation(action, message);
        }

        private ResourcePane? GetResourcePane(System.Guid resourceId)
        {
            // Returns the first ResourcePane whose reference id matches, or null when none of the
            // page's panes match.
            return PaneController
                .Panes
                .OfType<ResourcePane>()
                .FirstOrDefault(pane => pane.ResourceReference.Id == resourceId);
        }
    }
}
