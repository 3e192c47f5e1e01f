/*
 * Tests an Analysis Services connection and builds a result for the caller. A validator first
 * fills a status report, and its entries are copied into the result. The server is queried for
 * catalogs, storage engine and edition only when the connection succeeds. The storage engine and
 * edition are also written into the supplied details store, so that store is changed only on
 * success.
 */
using Autofac.AttributeExtensions;
using System.Linq;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Resources.DataSources.ConnectionTesting;
using IConnectionValidator = GarmeFen.Resources.DataSources.ConnectionTesting.IConnectionValidator;
using GarmeFen.Resources.Olap.Connection.Amo;
using Pelvazo.Collections;
using Pelvazo.Web.Core.Resources.DataSource;
using LinqExtensions = System.Linq.Enumerable;

namespace GarmeFen.Portal.Helpers.DataSources;

[InstancePerLifetimeScope(As = [typeof(IAnalysisServicesConnectionTester)])]
public class AnalysisServicesConnectionTester(IAmoServerDataManager amoServerDataManager, IConnectionValidator validator) : IAnalysisServicesConnectionTester {
	public AnalysisServicesTestConnectionResult TestConnection(IAnalysisServicesConnectionDetailsStore connectionDetailsStore, IServerConnectionInfo serverConnectionInfo) {
		var validationResult = Validate(serverConnectionInfo);

		var details = new AnalysisServicesTestConnectionResult();
		details.Details.AddRange(validationResult.StatusDetails.Select(details => new TestConnectionResultDetails(details.Status, details.Details)));

		if (validationResult.ConnectionSuccessful) {
			// The catalogs are fetched here, but the projection and the sort by caption are
			// deferred until Databases is enumerated.
			details.Databases = LinqExtensions.OrderBy(LinqExtensions.Select(amoServerDataManager.GetCatalogs(serverConnectionInfo), c => new AnalysisServicesDatabaseInfo(c.Name, c.Caption)), name => name.Caption);

			var storageEngine = amoServerDataManager.GetStorageEngine(serverConnectionInfo);
			connectionDetailsStore.StorageEngine = storageEngine;
			// The value is read back from the store, so the result shows it as the store holds it.
			details.StorageEngine = connectionDetailsStore.StorageEngine;

			connectionDetailsStore.ServerEdition = amoServerDataManager.GetServerEdition(serverConnectionInfo);

			// Only Warning entries are checked: details of Pass and Warning give Warning, and
			// details that are all Pass give Pass.
			details.OverallStatus = LinqExtensions.Any(validationResult.StatusDetails, details => details.Status == Status.Warning)
					? Status.Warning
					: Status.Pass;
		} else {
			details.Databases = [];
			details.OverallStatus = Status.Fail;
		}

		return details;
	}

	private AnalysisServicesConnectionResult Validate(IServerConnectionInfo connectionInfo) {
		var result = new AnalysisServicesConnectionResult();
		validator.TestConnection(connectionInfo, result);

		return result;
	}
}
