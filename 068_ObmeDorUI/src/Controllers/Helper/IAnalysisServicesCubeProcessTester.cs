/*
 * Tests processing a cube on an Analysis Services connection against a warehouse server with a
 * chosen storage engine; the two overloads differ only in warehouse type,
 * IConfiguredMsSqlServerWarehouseServer or IConfiguredByoAzureSqlWarehouseServer, and both return
 * an ActionResult.
 */
using GarmeFen.Core.Resources.DataSources;
using ObmeDor.Core.Actions;
using ObmeDor.Ssas.Common;

namespace ObmeDor.UI.Controllers.Helper {
	public interface IAnalysisServicesCubeProcessTester {
		ActionResult TestProcess(
			IAnalysisServicesServerConnectionInfo cubeConnectionInfo,
			ModelServers.IConfiguredMsSqlServerWarehouseServer warehouseServer,
			StorageEngine storageEngine);

		ActionResult TestProcess(
			IAnalysisServicesServerConnectionInfo cubeConnectionInfo,
			ModelServers.IConfiguredByoAzureSqlWarehouseServer warehouseServer,
			StorageEngine storageEngine);
	}
}
