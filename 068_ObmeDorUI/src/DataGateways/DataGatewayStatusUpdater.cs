/*
 * Background task, repeated every five minutes, that asks the status check service to refresh
 * gateway status for each organization. Outside a web farm the local machine always does the work.
 * Inside a web farm, only the machine whose name matches the configured master node refreshes, so
 * the servers do not all repeat the same work.
 */
using System.Threading;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
using GarmeFen.Core.BackgroundTasks;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Security;
using GarmeFen.Core.Settings.New;
using Pelvazo.Collections;
using ObmeDor.Core.DataGateways;
using ObmeDor.UI.Controllers.Helper;
using Pelvazo.Threading;

namespace ObmeDor.UI.DataGateways {
	[SingleInstance(As = new[] {typeof(IRepeatedTask)})]
	public class DataGatewayStatusUpdater : IRepeatedTask {
		private WebFarmEnabled webFarmEnabled;
		private MasterNode masterNode;
		private IServerNameChecker serverNameChecker;
		private IPersistenceManager persistenceManager;
		private IDataGatewayStatusCheckService statusCheckService;

		public DataGatewayStatusUpdater(WebFarmEnabled webFarmEnabled, MasterNode masterNode, IServerNameChecker serverNameChecker,
			IPersistenceManager persistenceManager, IDataGatewayStatusCheckService dataGatewayStatusCheckService) {
			this.webFarmEnabled = webFarmEnabled;
			this.masterNode = masterNode;
			this.serverNameChecker = serverNameChecker;
			this.persistenceManager = persistenceManager;
			statusCheckService = dataGatewayStatusCheckService;
		}

		public Task Run(CancellationToken cancellationToken) {
			if (!webFarmEnabled || serverNameChecker.MatchesThisMachine(masterNode)) {
				persistenceManager.AllOrganizations.ForEach(org => statusCheckService.Refresh(new OrganizationId(org.Id)));
			}

			// All refreshes run synchronously before this point, so the returned task is already
			// complete and the token is never consulted.
			return Task.CompletedTask;
		}

		public System.TimeSpan Interval => System.TimeSpan.FromMinutes(5);
	}
}
