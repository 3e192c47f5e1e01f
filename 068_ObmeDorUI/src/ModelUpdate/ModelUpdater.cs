/*
 * Checks whether a newer solution version exists online for a model, and separately runs the
 * upgrade of that model's solution. CheckForUpdates adds the model name and current version id to
 * the logger, then calls CheckForUpdatesSafe, which turns any exception into a null result. That
 * calls GetNewerVersionIfAvailable, which logs the outcome and returns the found version or null,
 * using GetNewVersionIfAvailable to query and filter the latest online content. UpdateModel uses
 * the passed version only for logging, because the upgrade itself always targets the latest
 * version; it resolves the organization first and runs the upgrade as the system user.
 */
using System.Threading.Tasks;
using Serilog;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using Pelvazo.Collections;
using ObmeDor.UI.Controllers;
using ObmeDor.UI.Controllers.Helper.Solution;
using ObmeDor.UI.Controllers.SolutionUpgrade;
using ObmeDor.UI.Resources;
using ObmeDor.UI.Solution;
using Pelvazo.Web.Core.OnlineContent;

namespace ObmeDor.UI.ModelUpdate
{
    public class ModelUpdater : IModelUpdater
    {
        /// <summary>
        /// Upgrader for the setup of a solution linked to a model.
        /// </summary>
        IModelSolutionUpgrader _modelSolutionUpgradeService;

        /// <summary>
        /// Used for getting the latest version of the solution on the
        /// marketplace for the contained model.
        /// </summary>
        ILatestOnlineContentProvider _latestOnlineContentProvider;

        /// <summary>
        /// For determining organization for update, which is used
        /// to get the correct marketplace server address.
        /// </summary>
        IResourceOrganizationResolver _organizationResolver;

        public ModelUpdater(
            IModelSolutionUpgrader modelSolutionUpgrader,
            ILatestOnlineContentProvider latestOnlineContentProvider,
            IResourceOrganizationResolver organizationResolver)
        {
            _modelSolutionUpgradeService = modelSolutionUpgrader;
            _latestOnlineContentProvider = latestOnlineContentProvider;
            _organizationResolver = organizationResolver;
        }

        /// <summary>
        /// A null result means either that no newer version exists or that the check threw, and
        /// only the log tells these two cases apart.
        /// </summary>
        public async Task<ContentVersionId> CheckForUpdates(
            ReadOnlySolutionModelProperties readOnlySolutionModelProperties,
            ILogger logger)
        {
            var (modelProperties, metadata) = readOnlySolutionModelProperties;
            var modelLogger = logger
                .ForContext("Model", modelProperties.Name.DefaultCultureValue);
            var solutionMetadata = metadata;
            var solutionLogger = modelLogger
                .ForContext("CurrentVersion", solutionMetadata.Id);
            var latestContent =
                await CheckForUpdatesSafe(solutionMetadata, solutionLogger);
            return latestContent;
        }

        /// <summary>
        /// Catch any exception with solution upgrade, as future release is not
        /// guaranteed to be a solution upgrade.
        /// </summary>
        async Task<ContentVersionId> CheckForUpdatesSafe(
            SolutionMetadata solutionMetadata,
            ILogger logger)
        {
            // The catch covers the online content query as well, so a provider failure is logged
            // at Information level and the method returns null instead of propagating.
            try
            {
                logger.Information("Checking if solution is up to date for model");
                return await GetNewerVersionIfAvailable(solutionMetadata, logger);
            }
			catch (System.Exception e)
			{
                logger.Information(e, "Solution update check failed for model");
                return null;
			}
        }

        public async Task<ISolutionUpgradeResponse> UpdateModel(
            ResourceProperties modelProperties,
            ContentVersionId latestContent,
            PostUpgradeProcedure postUpgradeProcedure,
            ILogger logger)
        {
            // latestContent is dereferenced here, so passing the null that CheckForUpdates can
            // return throws before any upgrade is attempted.
            logger.Information(
                "Auto-updating solution for model to version {NewVersion}",
                latestContent.Version);
            // A missing organization stops the update with OrganizationNotFoundException before
            // the system user context is entered.
            var organization =
                _organizationResolver.Organization(modelProperties) ??
                throw new OrganizationNotFoundException();
            // The context is disposed when the block exits, including when UpgradeToLatest throws.
            using (new SystemUserContext())
            {
                var response = await _modelSolutionUpgradeService.UpgradeToLatest(
                    InternalUsers.SystemUser, modelProperties.Id,
                    organization, postUpgradeProcedure)
                    .ConfigureAwait(false);
                // Match takes one handler per response case; the first two cases are logged as
                // Information and the third as Warning.
                var logLevel = response.Match(
                    _ => Serilog.Events.LogEventLevel.Information,
                    _ => Serilog.Events.LogEventLevel.Information,
                    _ => Serilog.Events.LogEventLevel.Warning);
                logger
                    .ForContext("TargetVersion", latestContent.Version)
                    .Write(logLevel, "Solution update completed with {@Result}",
                        response);
                return response;
            }
        }

        async Task<ContentVersionId> GetNewerVersionIfAvailable(
            SolutionMetadata solutionMetadata,
            ILogger logger)
        {
            var newVersionId = await GetNewVersionIfAvailable(solutionMetadata);
            // Do runs the first action when a version was found and the second when the Maybe is
            // empty.
            newVersionId.Do(
                version =>
                {
                    logger.Information(
                        "Found newer solution version: {NewVersion}", version.Version);
                },
                () =>
                {
                    logger.Information("Model is already up to date");
                });
            // OrNull turns an empty Maybe into null, which is what callers of the check receive.
            return newVersionId.OrNull();
        }

        /// <summary>
        /// Get latest version of solution available for model. Only if newer
        /// version available.
        /// </summary>
        async Task<Maybe<ContentVersionId>> GetNewVersionIfAvailable(
            SolutionMetadata solution)
        {
            // With the testing switch on, testing releases count as candidates too; otherwise only
            // released content is considered.
            var contentStatus = SolutionUpgradeSwitch.SolutionUpgradeUseTestingSolutions.Enabled
                ? ContentStatus.TestingOrReleased : ContentStatus.ReleasedOnly;
            // The found version is kept only if it is strictly greater than the current one, for
            // example current 5 and online 5 gives empty but online 6 is kept, unless
            // ForceUpgradeOnScheduledModelProcess is enabled, which keeps any found version, even
            // an equal or older one.
            var contentVersionId = (await _latestOnlineContentProvider
                .ContentVersionId(solution.Id, contentStatus)
                .ConfigureAwait(false))
                .Where(c => c.Version > solution.Version ||
                    ModellerSwitch.ForceUpgradeOnScheduledModelProcess.Enabled);
            return contentVersionId;
        }
    }
}
