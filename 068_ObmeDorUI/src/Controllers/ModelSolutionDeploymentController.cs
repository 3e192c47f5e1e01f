/*
 * Deploys a solution from the online content catalog into a new folder under the organization's
 * public folder, and lists the catalog's solutions with their versions. DeploySolution first
 * checks that no child of the public folder has a matching name conflict key, throwing
 * FolderAlreadyExistsException otherwise. It then creates the import folder, looks up the
 * solution's catalog name by key, and passes both to the deployer together with the current user
 * and the parsed content version. AvailableSolutions reads the same catalog and returns it as
 * JSON.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Web.Mvc;
using System.Web.SessionState;
using GalveDor.Core.ContentModels.V2;
using Pelvazo.Attributes;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using Pelvazo.Collections;
using ObmeDor.UI.Controllers.Helper.Solution;
using ObmeDor.UI.Models;
using Pelvazo.Utilities;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.OnlineContent;
using Pelvazo.Web.Core.Mvc;
using ObmeDor.UI.Controllers.SolutionUpgrade;
using Serilog;

namespace ObmeDor.UI.Controllers;

[TypeScriptService]
[SessionState(SessionStateBehavior.Disabled)]
public class ModelSolutionDeploymentController : Controller
{
    private readonly Organization organization;
    private readonly IModelSolutionDeployer solutionDeployer;
    private readonly SolutionImportFolderFactory solutionImportFolderFactory;
    private readonly IOnlineContentWebService onlineContentWebService;
    private readonly ILogger logger;
    private readonly IInsecureResourceService insecureResourceService;
    private readonly IUserProvider userProvider;

    public ModelSolutionDeploymentController(Organization organization, IModelSolutionDeployer solutionDeployer, SolutionImportFolderFactory solutionImportFolderFactory, IOnlineContentWebService onlineContentWebService, ILogger logger, IInsecureResourceService insecureResourceService, IUserProvider userProvider)
    {
        this.organization = organization; this.solutionDeployer=solutionDeployer; this.solutionImportFolderFactory=solutionImportFolderFactory; this.onlineContentWebService=onlineContentWebService; this.logger=logger; this.insecureResourceService=insecureResourceService; this.userProvider=userProvider;
    }

    public async Task DeploySolution(string folderName, string solutionKey, string solutionVersion, bool isReadOnly, bool isApproved, IReadOnlyList<string> modules)
    {
        logger.ForContext("FolderName", folderName)
           .ForContext("ReadOnly", isReadOnly)
           .Information("Deploying solution {SolutionId} ({SolutionVersion})", solutionKey, solutionVersion);

        var modulesToDeploy = new SpecifiedModules(modules);

        // The check compares each child's NameConflictKey with the lowercased folder name, so
        // "Sales" collides with a child whose key is "sales".
        if (!insecureResourceService.SearchChildResources(organization.PublicFolder.Id).Any(c => c.NameConflictKey == folderName.ToLower()))
        {
            var folder = solutionImportFolderFactory.Create(folderName, organization.PublicFolder, isReadOnly, modulesToDeploy);
            // The folder is created before this lookup. Single throws when the catalog holds no
            // entry, or more than one entry, with the given key. The header path passed on is the
            // content's display name.
            var headerPath = (await onlineContentWebService.AllCompatibleContent()).Single(s => s.ContentMetadata.ContentKey == solutionKey).ContentMetadata.Name;

            // new Version throws on a malformed version string such as "abc", while "1.2" parses
            // to major 1, minor 2.
            await solutionDeployer.DeploySolution(userProvider.User, folder, headerPath, organization, isReadOnly, modulesToDeploy, new ContentVersionId(solutionKey, new Version(solutionVersion)));
        }
        else
            throw new FolderAlreadyExistsException();
    }

    /// <summary>
    /// Versions are de-duplicated on the (Version, ApprovalStatus) pair, so 1.0 Approved and 1.0
    /// Pending both appear while two 1.0 Approved entries collapse to one. The flag is true only
    /// for Approved.
    /// </summary>
    public async Task<JsonNetResult<IEnumerable<DeployableSolution>>> AvailableSolutions() => JsonNetResult.Create((await onlineContentWebService.AllCompatibleContent()).Select(c => new DeployableSolution(c.ContentMetadata.ContentKey, c.ContentMetadata.Name, c.Versions.DistinctBy(v => (v.Version, v.ApprovalStatus)).Select(v => new SolutionVersion(v.ApprovalStatus == ContentVersionApprovalStatus.Approved, v.Version)))));
}

/// <summary>
/// Thrown by DeploySolution when the target folder name conflicts with an existing child of the
/// public folder.
/// </summary>
public class FolderAlreadyExistsException : Exception
{
}
