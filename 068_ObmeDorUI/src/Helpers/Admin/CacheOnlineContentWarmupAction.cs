/*
 * A system-wide warmup that runs when the free-trial preload switch is on and the free-trial
 * feature is licensed. It fetches the latest data source package metadata and then the online
 * content metadata. A single instance is registered as an ISystemWarmupAction. Any failure is
 * logged as a warning and swallowed unless AlwaysThrow reports true, so Run completes without
 * rethrowing.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
using Serilog;
using GarmeFen.Core.Initialization;
using GarmeFen.Licensing;
using Pelvazo.Exceptions;
using ObmeDor.UI.DataSourceMetadata;
using Pelvazo.Web.Core.OnlineContent;

namespace GarmeFen.Portal.Helpers.Admin
{
    /// <summary>
    /// Caches data relating to data sources in online content
    /// </summary>

    [SingleInstance(As = new[] {typeof(ISystemWarmupAction)})]
    public class CacheOnlineContentWarmupAction : ISystemWarmupAction
    {
        private readonly IOnlineContentWebService _onlineContentWebService;
        private readonly ILicensedFeaturesProvider _licensedFeaturesProvider;
        private readonly ILatestDataSourceMetadataProvider _latestDataSourceMetadataProvider;
        private ILogger _logger;

        public CacheOnlineContentWarmupAction(IOnlineContentWebService onlineContentWebService,
            ILicensedFeaturesProvider licensedFeaturesProvider,
            ILatestDataSourceMetadataProvider latestDataSourceMetadataProvider,
            ILogger logger)
        {
            _onlineContentWebService = onlineContentWebService;
            _licensedFeaturesProvider = licensedFeaturesProvider;
            _latestDataSourceMetadataProvider = latestDataSourceMetadataProvider;
            _logger = logger;
        }

        /// <summary>
        /// Runs the action
        /// </summary>
        public async Task Run()
        {
            try
            {
                // The switch is tested first. When it is off, the licensing provider is never
                // queried, because && short-circuits.
                if (PortalSwitch.PreloadDataSourceSelectionsForFreeTrials.Enabled &&
                    _licensedFeaturesProvider.IsLicensed("Feature.FreeTrial"))
                {
                    // ConfigureAwait(false) lets the continuation resume without the captured
                    // synchronization context.
                    await CacheOnlineContent().ConfigureAwait(false);
                }
            }
            catch (Exception e) when (!e.AlwaysThrow())
            {
                _logger.Warning(e, "Attempt to preload datasource selections failed");
            }
        }

        /// <summary>
        /// Cache online content
        /// </summary>
        private async Task CacheOnlineContent()
        {
            // The returned values are discarded; the calls run only for their effect on the two
            // services.
            await _latestDataSourceMetadataProvider.GetPackagesWithMetadataAsync(CancellationToken.None).ConfigureAwait(false);
            // This call starts only after the package metadata call completes, and it is skipped
            // if that call throws.
            await _onlineContentWebService.ContentMetadata().ConfigureAwait(false);
        }


    }
}
