/*
 * Runs a daily repeated background task that goes through every organization's data source and
 * published data source resources and asks the injected refresher to renew their OAuth tokens. In
 * a web farm only the node whose name matches the master node does the work; other nodes return a
 * completed task. Organizations are handled concurrently, while the data sources of one
 * organization are refreshed one after another. Failures are logged as warnings at two levels, per
 * data source and per organization, so one bad source or one failed search does not stop the rest.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using Serilog;
using GarmeFen.Core.BackgroundTasks;
using GarmeFen.Core.OAuthTokens;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Persistence.SearchFilters;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using GarmeFen.Core.Settings.New;
using ObmeDor.UI.DataSourceMetadata;
using ObmeDor.UI.Resources;
using Pelvazo.Threading;
using Pelvazo.Time;
using Pelvazo.Utilities;
using ObmeDor.Core.Source;

namespace ObmeDor.UI.DataSource.OAuth
{
	[SingleInstance(As = new[] { typeof(IRepeatedTask) })]
	public class DataSourceExpiredOAuthTokenRefresher : IRepeatedTask
	{
		private readonly WebFarmEnabled webFarmEnabled;
		private readonly MasterNode masterNode;
		private readonly IServerNameChecker serverNameChecker;
		private readonly IPersistenceManager persistenceManager;
		private readonly IInsecureResourceService insecureResourceService;
		private readonly ILogger logger;
		private readonly IRefreshDataSourceOAuthToken refreshDataSourceOAuthToken;

		public DataSourceExpiredOAuthTokenRefresher(WebFarmEnabled webFarmEnabled, MasterNode masterNode, IServerNameChecker serverNameChecker, IPersistenceManager persistenceManager, IInsecureResourceService insecureResourceService, ILogger logger, IRefreshDataSourceOAuthToken refreshDataSourceOAuthToken)
		{
			this.webFarmEnabled = webFarmEnabled;
			this.masterNode = masterNode;
			this.serverNameChecker = serverNameChecker;
			this.persistenceManager = persistenceManager;
			this.insecureResourceService = insecureResourceService;
			this.logger = logger;
			this.refreshDataSourceOAuthToken = refreshDataSourceOAuthToken;
		}

		public Task Run(CancellationToken cancellationToken)
		{
			// We don't want to run this task on every node if we're in a web farm
			if (webFarmEnabled == false || serverNameChecker.MatchesThisMachine(masterNode))
			{
				// One task is started per organization and all are awaited together; each
				// per-organization task catches its own exceptions, so one organization's failure
				// does not fault the combined task.
				return Task.WhenAll(persistenceManager.AllOrganizations.Select(org => RefreshAllOAuthDataSourcesForOrg(
					new OrganizationId(org.Id),
					cancellationToken)));
			}

			return Task.CompletedTask;
		}

		public TimeSpan Interval { get; } = TimeSpan.FromDays(1);


		private async Task RefreshAllOAuthDataSourcesForOrg(
			OrganizationId organizationId,
			CancellationToken cancellationToken)
		{
			try
			{
				var dataSources = RetrieveAllDataSources(organizationId);

				// The search result is enumerated here, inside the try, so an error from the
				// search or from the Cast below is logged with the fetch message instead of
				// escaping.
				foreach (var dataSource in dataSources)
				{
					// Refreshes run one at a time within an organization, and the Safe wrapper
					// logs and swallows its own errors so the loop moves on to the next source.
					await RefreshDataSourceOAuthTokensSafe(dataSource, cancellationToken).ConfigureAwait(false);
				}
			}
			catch (Exception exception)
			{
				logger.Warning(exception, "Failed to fetch data sources while refreshing refresh tokens");
			}
		}

		private IEnumerable<IDataSourceResource> RetrieveAllDataSources(
			OrganizationId organizationId)
		{
			var resourceFilter = new ResourceTypeFilter(new[]
			{
				typeof(DataSourceResource),
				typeof(PublishedDataSourceResource)
			});

			// Cast throws on any returned resource that is not an IDataSourceResource; that
			// happens during the caller's foreach.
			return insecureResourceService.SearchAllResources(organizationId, resourceFilter)
				.Cast<IDataSourceResource>();
		}

		private async Task RefreshDataSourceOAuthTokensSafe(
			IDataSourceResource dataSource,
			CancellationToken cancellationToken)
		{
			try
			{
				await refreshDataSourceOAuthToken.Refresh(dataSource, cancellationToken).ConfigureAwait(false);
			}
			catch (Exception exception)
			{
				// The default-culture name identifies the data source in the log entry.
				logger.Warning(exception, "Failed to refresh OAuth tokens for data source {DataSource}", dataSource.Name.DefaultCultureValue);
			}
		}
	}
}
