/*
 * Makes sure a database is configured and reachable before a request moves on. If the store has no
 * configuration but the web config store has one, it is applied first, on every request including
 * pre-startup ones. Pre-startup routes then always pass. Other requests with no configuration go
 * to the initialization page, or fail with a 500 for XHR calls and cloud deployments. Requests
 * made while the database is offline trigger one immediate check and fail if it is still offline.
 */
using System;
using System.Net;
using System.Threading.Tasks;
using System.Web;
using GarmeFen.Core;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Settings.New;
using GarmeFen.Portal.Helpers;
using GarmeFen.Portal.Pages.Diagnostics;
using GarmeFen.Portal.Persistence;
using Microsoft.Owin;

namespace GarmeFen.Portal.Owin
{
    public class DatabaseInitializationMiddleware : IPelvazoOwinMiddleware
    {
        private readonly IDatabaseConfigurationStore _databaseConfigurationStore;
        private readonly IOwinPaths _paths;
        private readonly IWebConfigDatabaseConfigurationStore _webConfig;
        private readonly IDatabaseConfigurer _databaseConfigurer;
        private readonly IIsInCloudSetting _isInCloud;
        private readonly IAppDatabaseOnlineStatus _appDatabaseOnlineStatus;
        private readonly IAppDatabaseMonitor _appDatabaseMonitor;

        public DatabaseInitializationMiddleware(
            IDatabaseConfigurationStore databaseConfigurationStore,
            IOwinPaths paths,
            IWebConfigDatabaseConfigurationStore webConfig,
            IDatabaseConfigurer databaseConfigurer,
            IIsInCloudSetting isInCloud,
            IAppDatabaseOnlineStatus appDatabaseOnlineStatus,
            IAppDatabaseMonitor appDatabaseMonitor)
        {
            _databaseConfigurationStore = databaseConfigurationStore;
            _paths = paths;
            _webConfig = webConfig;
            _databaseConfigurer = databaseConfigurer;
            _isInCloud = isInCloud;
            _appDatabaseOnlineStatus = appDatabaseOnlineStatus;
            _appDatabaseMonitor = appDatabaseMonitor;
        }

        public async Task Invoke(IOwinContext context, Func<Task> next)
        {
            if (_databaseConfigurationStore.DatabaseConfiguration == null &&
                _webConfig.DatabaseConfiguration != null)
            {
                _databaseConfigurer.Configure(_webConfig.DatabaseConfiguration);
            }

            if (!_paths.IsAllowedPreStartup(context))
            {
                // Read again rather than cached, so a configuration applied just above counts for
                // this same request.
                if (_databaseConfigurationStore.DatabaseConfiguration == null)
                {
                    // XHR requests and cloud deployments get an HttpException 500 with a Reason
                    // entry instead of a redirect.
                    if (context.RequestedWithXhr() || _isInCloud.Value)
                    {
                        throw new HttpException((int)HttpStatusCode.InternalServerError, DiagnosticText.Error_NoDatabaseConfigured)
                        {
                            Data =
                            {
                                { "Reason", "No database configured" }
                            }
                        };
                    }

                    // The return skips next(), so the pipeline ends with the redirect.
                    context.RedirectToAppPath("/Admin/Initialization");

                    return;
                }

                if (!_appDatabaseOnlineStatus.IsOnline)
                {
                    // When the product starts, we don't have an association with the database, so we should re-check sooner
                    // to make the product usable as soon as possible. This might slow application startup a touch, but the
                    // alternative is the user might have to wait for the periodic check to run again to be
                    // able to access the product.
                    _appDatabaseMonitor.CheckNow();

                    // The status is read again after CheckNow so the result of the immediate check
                    // decides the request.
                    if (!_appDatabaseOnlineStatus.IsOnline)
                    {
                        throw new HttpException((int)HttpStatusCode.InternalServerError, DiagnosticText.Error_DatabaseOffline)
                        {
                            Data =
                            {
                                { "Reason", "Database is not online" }
                            }
                        };
                    }
                }
            }

            // Reached by pre-startup routes and by requests that found a configured, online
            // database.
            await next();
        }
    }
}
