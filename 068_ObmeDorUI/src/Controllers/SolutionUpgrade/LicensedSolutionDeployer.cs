/*
 * Deploys every licensed auto-deployable solution one at a time and collects one upgrade response
 * per solution. The list comes from the auto-deployable provider; when the rename switch is on,
 * each entry's name is replaced with the name of the matching available solution content. Each
 * deployment is awaited before the next one starts. It receives the modules licensed for that
 * solution, and it is timed and logged at warning level when its result reports failure. A failed
 * result does not stop the loop, but an exception from a deployment ends the method, and the
 * responses collected so far are not returned.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using Serilog;
using GarmeFen.Core.Security;
using GarmeFen.Licensing;
using ObmeDor.UI.Controllers.Helper.Solution;
using ObmeDor.UI.Solution;

namespace ObmeDor.UI.Controllers.SolutionUpgrade;

public class LicensedSolutionDeployer
{
    private readonly ISolutionUpgradeFolder               _solutionUpgrade;
    private readonly IAutoDeployableSolutionProvider      _autoDeployableSolutionProvider;
    private readonly ISolutionModuleLicensing             _solutionModuleLicensing;
    private readonly ISolutionsProvider                   _solutionsProvider;
    private readonly ILogger                              _logger;

    public LicensedSolutionDeployer
    (   ISolutionUpgradeFolder             solutionUpgrade
    ,   IAutoDeployableSolutionProvider    autoDeployableSolutionProvider
    ,   ISolutionModuleLicensing           solutionModuleLicensing
    ,   ISolutionsProvider                 solutionsProvider
    ,   ILogger                            logger
    )
    {
        _solutionUpgrade                = solutionUpgrade;
        _autoDeployableSolutionProvider = autoDeployableSolutionProvider;
        _solutionModuleLicensing        = solutionModuleLicensing;
        _solutionsProvider              = solutionsProvider;
        _logger                         = logger;
    }

    public async Task<IReadOnlyList<ISolutionUpgradeResponse>> DeployLicensedSolutions(ForceUpgrade forceUpgrade, Organization organization, User contextUser)
    {
        var results = new List<ISolutionUpgradeResponse>();
        
        // The sequence is deferred, so the rename lookup for each solution runs as the loop
        // reaches it, not before the first deployment.
        foreach (var licensedSolution in await LicensedSolutions())
        {
            var stopwatch = Stopwatch.StartNew();
            _logger.Information("Deploying solution {@Solution}", licensedSolution);
            // The solution record, which may carry a renamed SolutionName, is wrapped in a
            // SolutionNamesProvider so the deployment sees the same name that is logged.
            var result = await _solutionUpgrade.RunDeployFromSolution(contextUser, _solutionModuleLicensing.GetLicensedModules(licensedSolution),
                licensedSolution.SolutionKey, new SolutionNamesProvider(licensedSolution), forceUpgrade,
                    PostUpgradeProcedure.ProcessOnPublishedModel, organization);
            results.Add(result);
            // Elapsed time is attached as a context property, and the log level is chosen per
            // result: Warning when IsFailed is true, otherwise Information.
            _logger.ForContext("ElapsedTime", stopwatch.Elapsed)
                   .Write(result.IsFailed() ? Serilog.Events.LogEventLevel.Warning: Serilog.Events.LogEventLevel.Information,
                        "Finished deploying {@Solution} solution with {@Result} result", licensedSolution, result);
        }

        return results;
    }

    private async Task<IEnumerable<SolutionInfo>> LicensedSolutions()
    {
        IReadOnlyCollection<GalveDor.Core.ContentModels.V2.ContentWithLatestVersionMetadata> solutions;
        // Available solutions are fetched once, and each licensed entry is copied with `with`,
        // taking the Name of the content whose ContentKey equals its SolutionKey. First throws
        // when a licensed key has no matching content. Because Select is deferred, that throw
        // happens inside the deploy loop, after earlier solutions have already been deployed.
        if (ModellerSwitch.SolutionUpgradeRename.Enabled)
        {
            solutions = await _solutionsProvider.GetAvailableSolutions();
            return _autoDeployableSolutionProvider
                   .LicensedSolutions()
                   .Select(licensedSolution =>
                               licensedSolution with
                               {
                                   SolutionName = solutions
                                                  .First(m => m.ContentMetadata.ContentKey == licensedSolution.SolutionKey)
                                                  .ContentMetadata.Name,
                               });
        }

        return _autoDeployableSolutionProvider.LicensedSolutions();
    }
}
