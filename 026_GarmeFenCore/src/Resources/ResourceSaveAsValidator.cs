/*
 * Decides the outcome of saving a resource under a new name into a destination. The checks run in
 * order: the destination exists, the type-specific destination check passes, and the user can
 * manage the destination. Then it looks for a resource already holding that name there. When such
 * a resource exists, the result is CannotOverwrite or Overwrite, unless it is a different resource
 * that is system content, or read-only for a user who is not support or system. When no name clash
 * exists, the destination's own system and read-only flags decide. The first failing check
 * returns, so the order fixes which status the caller sees.
 */
using System.Diagnostics.CodeAnalysis;
using GarmeFen.Core.Security;
namespace GarmeFen.Core.Resources;

/// <summary>
/// Default implementation of <see cref="IResourceSaveAsValidator"/> that validates
/// whether saving a canvas to a destination folder is allowed, based on access level,
/// content type, and name conflicts.
/// </summary>
[SuppressMessage("ReSharper", "MemberCanBePrivate.Global")]
public class ResourceSaveAsValidator : IResourceSaveAsValidator
{
    private readonly IInsecureResourceService insecureResourceService;
    private readonly ISecurityService securityService;
    private readonly IUserProvider user;
    private readonly IResourceSaveAsDestinationValidator resourceSaveAsDestinationValidator;

    #region Constructor

    public ResourceSaveAsValidator(
        IInsecureResourceService insecureResourceService,
        ISecurityService securityService,
        IUserProvider user,
        IResourceSaveAsDestinationValidator resourceSaveAsDestinationValidator)
    {
        this.insecureResourceService = insecureResourceService;
        this.securityService = securityService;
        this.user = user;
        this.resourceSaveAsDestinationValidator = resourceSaveAsDestinationValidator;
    }

    #endregion

    public ValidateSaveResult ValidateSaveAs(Resource resource, Resource destination, string newName)
    {
        if (destination == null)
        {
            return new ValidateSaveResult(ValidateSaveStatus.DestinationNoLongerExists);
        }

        var validSaveAsDestination = resourceSaveAsDestinationValidator.IsValidDestinationForSaveAs(destination);

        if (!validSaveAsDestination.IsValid)
        {
            return new ValidateSaveResult(ValidateSaveStatus.InvalidDestination, validSaveAsDestination.Message);
        }

        if (!securityService.CanManageResources(destination.Properties, user.User))
        {
            return new ValidateSaveResult(ValidateSaveStatus.NoAccess);
        }

        // Finds a resource named newName under the destination through the insecure service; the
        // user's right to manage any match is checked separately below.
        var existingResourceWithName = insecureResourceService.GetResourceForRead(destination.Id, newName);

        if (existingResourceWithName != null)
        {
            // When the match is the resource being saved (same Id), the system and read-only
            // checks are skipped, so saving a resource over itself only needs manage access and
            // yields Overwrite.
            if (existingResourceWithName.Id != resource.Id)
            {
                if (existingResourceWithName.IsSystemContent)
                {
                    return new ValidateSaveResult(ValidateSaveStatus.SystemContent);
                }

                // Support and system users are allowed past the read-only block.
                if (existingResourceWithName.IsReadOnly && !User.IsSupportOrSystemUser(user.User))
                {
                    return new ValidateSaveResult(ValidateSaveStatus.ReadOnlyContent);
                }
            }

            // user must be able to manage the existing resource in order to overwrite it
            if (!securityService.CanManageResources(existingResourceWithName.Properties, user.User))
            {
                return new ValidateSaveResult(ValidateSaveStatus.CannotOverwrite);
            }

            return new ValidateSaveResult(ValidateSaveStatus.Overwrite);
        }

        // Reached only when no name clash exists, so an overwrite returns before the destination's
        // system and read-only flags are checked.
        if (destination.IsSystemContent)
        {
            return new ValidateSaveResult(ValidateSaveStatus.SystemContent);
        }

        // As above, support and system users bypass the read-only destination block.
        if (destination.IsReadOnly && !User.IsSupportOrSystemUser(user.User))
        {
            return new ValidateSaveResult(ValidateSaveStatus.ReadOnlyContent);
        }

        return new ValidateSaveResult(ValidateSaveStatus.Success);
    }
}
