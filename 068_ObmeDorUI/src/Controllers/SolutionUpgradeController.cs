/*
 * Administrative endpoints for solution maintenance within one organization. Licensed solution
 * deployment collects every error response into one JSON message. An update check is handed to a
 * background runner and the request returns at once. A bulk read-only toggle is applied, as the
 * system user, to folders of a given name in the public folder and to their descendants. Results
 * go back as success or error objects serialized with a default JsonSerializer.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Mvc;
using System.Web.SessionState;
using Newtonsoft.Json;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.Blobs;
using GarmeFen.Core.Persistence.SearchFilters;
using GarmeFen.Core.Security;
using Pelvazo.Collections;
using ObmeDor.UI.Controllers.SolutionUpgrade;
using ObmeDor.UI.Resources;
using ObmeDor.UI.Solution;
using Pelvazo.Text;
using Pelvazo.Threading;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.Controllers;
using Pelvazo.Web.Core.Mvc;
using Pelvazo.Web.Core.Routing;

namespace ObmeDor.UI.Controllers;

[PelvazoRoute(OrganizationRoute = true, AllowAnonymous = true)]
[SystemAdministratorsOnly]
// Required for setting the active organization
[SessionState(SessionStateBehavior.Required)]
[Lock(LockType.Organization)]
public class SolutionUpgradeController : Controller
{
    private readonly LicensedSolutionDeployer _licensedSolutionDeployer;
    private readonly IInsecureResourceService _insecureResourceService;
    private readonly IResourceRepository _resourceRepository;
    private readonly Organization _organization;
    private readonly IBackgroundRunner _backgroundRunner;
    private readonly IUserProvider _userProvider;

    public SolutionUpgradeController(
        LicensedSolutionDeployer licensedSolutionDeployer,
        IInsecureResourceService insecureResourceService,
        IResourceRepository resourceRepository,
        Organization organization,
        IBackgroundRunner backgroundRunner,
        ISolutionUpgradeFolder solutionUpgrade,
        IUserProvider userProvider)
    {
        _licensedSolutionDeployer = licensedSolutionDeployer;
        _insecureResourceService = insecureResourceService;
        _resourceRepository = resourceRepository;
        _organization = organization;
        _backgroundRunner = backgroundRunner;
        _userProvider = userProvider;
    }

    [Lock(LockType.Organization)]
    public async Task<JsonNetResult<ISolutionUpgradeResponse>> DeployLicensedSolutions()
    {
        var forceUpgrade = new ForceUpgrade(ValriRiaSwitch.ValriRiaApiForceUpgrade.Enabled);
        // Only error responses are kept; any other response type the deployer returns is dropped
        // by OfType.
        var errors = (await _licensedSolutionDeployer.DeployLicensedSolutions(forceUpgrade, _organization, _userProvider.User))
            .OfType<SolutionUpgradeErrorResponse>().ToList();

        // Errors are joined into one message, so two errors "A" and "B" give "A, B". With no
        // errors the fixed success text is returned.
        ISolutionUpgradeResponse response = errors.Any()
            ? new SolutionUpgradeErrorResponse(errors.Join(", ", r => r.Error))
            : new SolutionUpgradeSuccessResponse("Successfully upgraded");
        return JsonResult(response);
    }

    /// <summary>
    /// Returns without waiting; the runner resolves SolutionUpdateCheck to do the work.
    /// </summary>
    public void CheckForSolutionUpgrades()
    {
        _backgroundRunner.Run<SolutionUpdateCheck>();
    }

    /// <summary>
    /// Any exception, including one from a later folder, becomes an error response with its
    /// message. Resources saved before the failure are not rolled back here.
    /// </summary>
    public JsonNetResult<ISolutionUpgradeResponse> SetFolderAccess(string folderName, bool readOnly)
    {
        try
        {
            // The search and saves run inside SystemUserContext, so they use the insecure service
            // and SystemSave rather than the caller's permissions.
            using (new SystemUserContext())
            {
                var folders = _insecureResourceService.SearchChildResources(
                        _organization.PublicFolder.Id,
                        new ResourceTypeFilter(new[] { typeof(Folder) }), new ResourceNameFilter(folderName))
                    .OfType<Folder>()
                    .ToArray();

                folders.ForEach(f => ApplyAccessLevelToResources(f, readOnly));
            }
        }
        catch (Exception ex)
        {
            return JsonResult(new SolutionUpgradeErrorResponse(ex.Message));
        }

        return JsonResult(new SolutionUpgradeSuccessResponse("Applied access to folder"));
    }

    /// <summary>
    /// Collects the folder's descendants plus the folder itself and saves each one whose flag is
    /// changed. Resources filtered out by UserRequiresAccess keep their current read-only state.
    /// </summary>
    private void ApplyAccessLevelToResources(Folder folder, bool readOnly)
    {
        _insecureResourceService.SearchDescendantResources(folder.Id)
            .Append(folder)
            .Where(r => !UserRequiresAccess(folder, r))
            .ForEach(r =>
            {
                r.Properties.IsReadOnly = readOnly;
                _resourceRepository.SystemSave(r);
            });
    }

    /// <summary>
    /// True for models, data sources, direct children of data sources and blobs placed directly in
    /// the root folder. For example, a blob in a subfolder gets the flag, but a blob directly in
    /// the root folder does not.
    /// </summary>
    private static bool UserRequiresAccess(Folder rootFolder, Resource r)
    {
        return r is ModelResource || r is DataSourceResource || r.Parent is DataSourceResource ||
               (r is Blob && r.ParentId == rootFolder.Id);
    }

    private static JsonNetResult<ISolutionUpgradeResponse> JsonResult(ISolutionUpgradeResponse response)
    {
        return new JsonNetResult<ISolutionUpgradeResponse>(response, JsonSerializer.Create());
    }
}

/// <summary>
/// Background action for the update check; it ignores its NullConfig argument and runs without
/// cancellation.
/// </summary>
internal class SolutionUpdateCheck : IBackgroundAction<NullConfig>
{
    private readonly ModelUpdate.ModelSolutionUpdateChecker _solutionUpdateChecker;

    public SolutionUpdateCheck(ModelUpdate.ModelSolutionUpdateChecker solutionUpdateChecker)
    {
        _solutionUpdateChecker = solutionUpdateChecker;
    }

    public Task Run(NullConfig a)
    {
        return _solutionUpdateChecker.CheckForModelUpdates(CancellationToken.None);
    }
}
