/*
 * Marks a deployed solution model as read-only unless the model sits directly in its
 * organization's public folder or inside a folder within the personal folders container.
 * PerformAction first checks where the model is placed, using the organization resolver and the
 * ancestry service. If the check matches, it logs a warning and returns. Otherwise it calls
 * ApplyReadOnlyToSolution with true inside a SystemUserContext.
 */
using System.Threading;
using Serilog;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Jobs;
using ObmeDor.UI.Controllers.SolutionUpgrade;
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.Controllers.Helper.Solution;

public class ApplyReadOnlyToDeployedSolutionJob : Job
{
    private readonly IReadOnlySolutionAccess _readOnlySolutionAccess;
    private readonly IResourceAncestryService _ancestryService;
    private readonly IResourceOrganizationResolver _orgResolver;
    private readonly ModelResource _modelResource;

    public ApplyReadOnlyToDeployedSolutionJob(IReadOnlySolutionAccess readOnlySolutionAccess, IResourceAncestryService ancestryService, IResourceOrganizationResolver orgResolver, ModelResource modelResource)
    {
        _readOnlySolutionAccess = readOnlySolutionAccess;
        _ancestryService = ancestryService;
        _orgResolver = orgResolver;
        _modelResource = modelResource;
    }

    public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.Skip;

    protected override void PerformAction(ILogger logger, CancellationToken cancellationToken)
    {
        if (IsUnderPublicOrAPersonalFolder())
        {
            logger.Warning("Skipping ApplyReadOnlyToDeployedSolution: model's parent is a root folder (public or personal)");
            return;
        }
            
        // The using declaration keeps the SystemUserContext alive until PerformAction returns, so
        // the ApplyReadOnlyToSolution call below runs inside it.
        using var _ = new SystemUserContext();
        _readOnlySolutionAccess.ApplyReadOnlyToSolution(_modelResource, true);
    }

    private bool IsUnderPublicOrAPersonalFolder()
    {
        var organization = _orgResolver.Organization(_modelResource.Properties);
        var parentOfModel = _ancestryService.ParentProperties(_modelResource.Properties);

        // If either the organization or the parent cannot be found, the model counts as not being
        // under those folders, so read-only is still applied.
        if (organization is null || parentOfModel is null) 
            return false;
            
        return IsUnderPublicFolder(organization, parentOfModel) || IsUnderPersonalFolder(parentOfModel, organization);
    }

    private static bool IsUnderPublicFolder(Organization organization, ResourceProperties parentOfModel)
        => parentOfModel.Id == organization.PublicFolder.Id;

    /// <summary>
    /// This checks the grandparent, not the parent. A model in folder F matches when F's parent has
    /// the Id PersonalFoldersId. A model placed directly in that container does not match.
    /// </summary>
    private bool IsUnderPersonalFolder(ResourceProperties parentOfModel, Organization organization)
        => _ancestryService.ParentProperties(parentOfModel)?.Id == organization.PersonalFoldersId;
}
