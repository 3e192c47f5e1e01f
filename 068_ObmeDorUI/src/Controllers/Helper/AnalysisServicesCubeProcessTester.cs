/*
 * Runs a trial cube process against a throwaway database and turns the outcome into an action
 * result for a connection test. Each TestProcess overload builds a fresh DummyDatabaseInfo and
 * asks the supplied delegate for a cube process tester bound to it. It then runs the test with a
 * warehouse connection created for that same dummy database. Compatibility and publishing
 * exceptions become warnings, creation exceptions become failures, and a run that throws none of
 * these becomes a success message about sufficient access. The two overloads differ only in
 * warehouse type, which decides how publishing failures are worded.
 */
using System;
using Autofac.AttributeExtensions;
using ObmeDor.AnalyticEngine.AnalysisServices;
using ObmeDor.Ssas.Common;
using ObmeDor.Core.ModelServers;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.Warehouse;
using ObmeDor.Core.Actions;
using ObmeDor.Core.Analytics;
using ObmeDor.Ssas.Tabular;
using ObmeDor.UI.ModelServers;
using ObmeDor.Warehouse.MsSqlServer;
using Pelvazo.Text;

namespace ObmeDor.UI.Controllers.Helper;

/// <summary>
/// Autofac registers one shared instance, exposed only as IAnalysisServicesCubeProcessTester.
/// </summary>
[SingleInstance(As = new [] { typeof(IAnalysisServicesCubeProcessTester) })]
public class AnalysisServicesCubeProcessTester : IAnalysisServicesCubeProcessTester
{
    private readonly ICubeProcessTesterFactory _cubeProcessTesterFactory;

    public AnalysisServicesCubeProcessTester(ICubeProcessTesterFactory cubeProcessTesterFactory)
    {
        _cubeProcessTesterFactory = cubeProcessTesterFactory;
    }

    private static ActionResult TestProcess(Func<DummyDatabaseInfo, ICubeProcessTester> cubeProcessTester, IAnalysisServicesServerConnectionInfo cubeConnectionInfo, IConfiguredMsSqlServerWarehouseServer warehouseServer)
    {
        try
        {
            var dummyDatabase = new DummyDatabaseInfo();
            var processTester = cubeProcessTester(dummyDatabase);

            // The same dummy database owner feeds both the tester delegate and
            // CreateWarehouseConnectionInfo, so the cube and the warehouse connection refer to one
            // database.
            processTester.TestProcess(cubeConnectionInfo, warehouseServer, warehouseServer.CreateWarehouseConnectionInfo(dummyDatabase));
        }
        catch (CubeCompatibilityException exception)
        {
            return new WarningActionResult(exception.Message);
        }
        catch (CubeCreationException exception)
        {
            return new FailedActionResult(exception.Message);
        }
        catch (CubePublishingException exception)
        {
            // For a SQL Server warehouse, its connection info is passed on so the warning text can
            // depend on the authentication mode.
            return GetCubeProcessingError(exception.Message, warehouseServer.ConnectionInfo);
        }

        return new SuccessfulActionResult(ModelServerConnectionText.Message_Test_SufficientAccessToProcessCubes);
    }

    private static ActionResult TestProcess(Func<DummyDatabaseInfo, ICubeProcessTester> cubeProcessTester, IAnalysisServicesServerConnectionInfo cubeConnectionInfo, IConfiguredByoAzureSqlWarehouseServer warehouseServer)
    {
        try
        {
            var dummyDatabase = new DummyDatabaseInfo();
            var processTester = cubeProcessTester(dummyDatabase);

            processTester.TestProcess(cubeConnectionInfo, warehouseServer, warehouseServer.CreateWarehouseConnectionInfo(dummyDatabase));
        }
        catch (CubeCompatibilityException exception)
        {
            return new WarningActionResult(exception.Message);
        }
        catch (CubeCreationException exception)
        {
            return new FailedActionResult(exception.Message);
        }
        catch (CubePublishingException exception)
        {
            // A BYO Azure SQL warehouse has no authentication mode consulted here, so the generic
            // processing-failure text is always used.
            return GetCubeProcessingError(exception.Message);
        }

        return new SuccessfulActionResult(ModelServerConnectionText.Message_Test_SufficientAccessToProcessCubes);
    }

    private static ActionResult GetCubeProcessingError(string message, MsSqlServerServerConnectionInfo connectionInfo)
    {
        // Integrated security picks the text that points at the service user; any other
        // authentication picks the generic text. The exception message is then formatted into the
        // chosen template.
        return new WarningActionResult((connectionInfo.Authentication == DatabaseAuthentication.IntegratedSecurity ? ModelServerConnectionText.Message_Test_FailedToProcessTestCubeOnServiceUser : ModelServerConnectionText.Message_Test_FailedToProcessTestCube).FormatWith(message));
    }

    private static ActionResult GetCubeProcessingError(string message)
    {
        return new WarningActionResult(ModelServerConnectionText.Message_Test_FailedToProcessTestCube.FormatWith(message));
    }

    private class DummyDatabaseInfo : IReadOnlyDatabaseOwner
    {
        /// <summary>
        /// The collation reported as last known is fixed to DictionarySort(false, true), not read
        /// from any server.
        /// </summary>
        public ObmeDor.SqlGraph.Collation LastKnownCollation => ObmeDor.SqlGraph.Collation.DictionarySort(false, true);

        public DomainObjectId Id { get; } = DomainObjectId.New();

        /// <summary>
        /// For example "PELVAZO_CubeProcessTest_" followed by a new Guid, so each test targets its
        /// own database name.
        /// </summary>
        public string DatabaseName { get; } = $"PELVAZO_CubeProcessTest_{Guid.NewGuid()}";
    }
}
