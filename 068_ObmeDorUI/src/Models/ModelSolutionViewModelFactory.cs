/*
 * Builds the solution panel data for the current model from the solution metadata in its extended
 * properties. When a switch allows deploying any version, every compatible version from the online
 * content service is offered. Otherwise only the latest version from the latest-content provider
 * is offered. Edit permission comes from the solution access check for the current user.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using GarmeFen.Core.Security;
using Pelvazo.Collections;
using ObmeDor.Core;
using ObmeDor.UI.Helper;
using ObmeDor.UI.Resources;
using ObmeDor.UI.Solution;
using ObmeDor.UI.Controllers.SolutionUpgrade;
using Pelvazo.Web.Core.OnlineContent;
using GalveDor.Core.ContentModels.V2;

namespace ObmeDor.UI.Models;

public class ModelSolutionViewModelFactory
{
    private readonly IModelResource modelResource;
    private readonly IReadOnlySolutionAccess solutionAccess;
    private readonly IUserProvider user;
    private readonly IOnlineContentWebService onlineContentWebService;
    private readonly ILatestOnlineContentProvider latestOnlineContentProvider;

    public ModelSolutionViewModelFactory(IModelResource modelResource, IReadOnlySolutionAccess solutionAccess, IUserProvider user,
        IOnlineContentWebService onlineContentWebService,
        ILatestOnlineContentProvider latestOnlineContentProvider)
    {
        this.modelResource = modelResource;
        this.solutionAccess = solutionAccess;
        this.user = user;
        this.onlineContentWebService = onlineContentWebService;
        this.latestOnlineContentProvider = latestOnlineContentProvider;
    }

    /// <summary>
    /// Returns null when no solution metadata is found, so callers must handle a missing view
    /// model. CanUpgrade is true when the parent resource is read-only or a switch permits it.
    /// </summary>
    public async Task<ModelSolutionViewModel> Create()
    {
        var solutionMetadata = MaybeEx.Maybe(modelResource.Properties.ExtendedProperties.OfTypeOrDefault<ModelResourceProperties>())
            .SelectMaybe(p => p.SolutionMetadata).OrNull();

        if (solutionMetadata == null)
        {
            return null;
        }

        // In the single-version branch, the first SolutionVersion argument is true only when
        // testing solutions are not used. When there is no latest version, the list is empty.
        var availableVersions = SolutionUpgradeSwitch.DeployAnySolutionVersion.Enabled
            ? await AllAvailableSolutionVersions(solutionMetadata)
            : await LatestSolutionVersion(solutionMetadata) is { } latestVersion
                ? [new SolutionVersion(!SolutionUpgradeSwitch.SolutionUpgradeUseTestingSolutions.Enabled, latestVersion)]
                : [];

        return new ModelSolutionViewModel
        {
            Name = solutionMetadata.Name,
            Version = solutionMetadata.Version.ToString(),
            CanEnableEditing = solutionAccess.SolutionEditingCanBeEnabled(modelResource.Properties, user.User),
            AvailableVersions = availableVersions,
            CanUpgrade = modelResource.Properties.ParentProperties.IsReadOnly || ModellerCoreSwitch.CanUpgradeNonReadOnlySolution.Enabled
        };
    }

    /// <summary>
    /// Picks the content entry whose key matches the solution id and returns null when allVersions
    /// is null. Otherwise it yields one entry per distinct pair of version and approval status,
    /// marked true when the status is numerically equal to Approved.
    /// </summary>
    private async Task<IEnumerable<SolutionVersion>> AllAvailableSolutionVersions(SolutionMetadata solutionMetadata)
    {
        var allVersions = (await onlineContentWebService.AllCompatibleContent().ConfigureAwait(false)).SingleOrDefaultIfMore(s => s.ContentMetadata.ContentKey == solutionMetadata.Id);
        return allVersions?.Versions
            .DistinctBy(v => (v.Version, v.ApprovalStatus))
            .Select(v => new SolutionVersion(((int)v.ApprovalStatus) == (int)ContentVersionApprovalStatus.Approved, v.Version));
    }

    /// <summary>
    /// Includes testing content in the lookup only when the testing switch is on. Returns the
    /// version as a string, or null when there is none.
    /// </summary>
    private async Task<string> LatestSolutionVersion(SolutionMetadata solutionMetadata)
    {
        var latestVersion = (await latestOnlineContentProvider.ContentVersionId(solutionMetadata.Id,
            SolutionUpgradeSwitch.SolutionUpgradeUseTestingSolutions.Enabled
                ? ContentStatus.TestingOrReleased
                : ContentStatus.ReleasedOnly).ConfigureAwait(false));

        return latestVersion.Select(v => v.Version.ToString()).OrNull();
    }
}
