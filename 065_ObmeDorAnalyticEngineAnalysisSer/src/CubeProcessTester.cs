/*
 * Checks that a cube can be processed against a warehouse by building throwaway copies of both and
 * running a real process. TestProcess creates the cube database named by the database owner.
 * TryProcessTestCube then creates a warehouse and a one-column integer table, and only when both
 * succeed sends a cube alter pointing at that table, followed by a full process, as one XMLA
 * batch. Nested finally blocks drop the warehouse first and the cube database last. Warehouse
 * setup failures are swallowed and skip processing, cube database failures surface as
 * CubeCreationException, and errors from the XMLA batch propagate to the caller.
 */
using System;
using System.Threading;
using Microsoft.AnalysisServices;
using Serilog;
using Pelvazo.Exceptions;
using ObmeDor.AnalyticEngine.AnalysisServices.CubeGeneration;
using ObmeDor.AnalyticEngine.AnalysisServices.CubeModel;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;
using ObmeDor.SqlGraph.DataTypes;
using ObmeDor.Ssas.Common;
using DataSourceImpersonationInfo = ObmeDor.AnalyticEngine.AnalysisServices.CubeModel.DataSourceImpersonationInfo;
using Database = Microsoft.AnalysisServices.Database;

namespace ObmeDor.AnalyticEngine.AnalysisServices
{
    using DataSource = ObmeDor.AnalyticEngine.AnalysisServices.CubeModel.DataSource;

    public class CubeProcessTester : ICubeProcessTester
    {
        private readonly IAnalysisServicesCubeIdentifiersGenerator _cubeIdentifiersGenerator;
        private readonly IAnalysisServicesProcessXmlaProvider _analysisServicesProcessXmlaProvider;
        private readonly IXmlaExecutor _xmlaExecutor;
        private readonly IAmoServerConnectionFactory _connectionFactory;
        private readonly ILogger _logger;

        public CubeProcessTester(IReadOnlyDatabaseOwner databaseOwner, IAnalysisServicesCubeIdentifiersGenerator cubeIdentifiersGenerator, IAnalysisServicesProcessXmlaProvider analysisServicesProcessXmlaProvider, IXmlaExecutor xmlaExecutor, IAmoServerConnectionFactory connectionFactory, ILogger logger)
        {
            _cubeIdentifiersGenerator = cubeIdentifiersGenerator;
            _analysisServicesProcessXmlaProvider = analysisServicesProcessXmlaProvider;
            _xmlaExecutor = xmlaExecutor;
            _connectionFactory = connectionFactory;
            _logger = logger;
            DatabaseOwner = databaseOwner;
        }

        /// <summary>
        /// This database name is used to create, look up, alter and drop the test cube database;
        /// the warehouse connection is also made for this owner.
        /// </summary>
        private IReadOnlyDatabaseOwner DatabaseOwner { get; }

        /// <summary>
        /// A new column is built on every access. Table creation and the cube alter both use it, so
        /// the cube binds to the same column name and type the table was made with.
        /// </summary>
        private static WarehouseTableColumn TestWarehouseColumn => new WarehouseTableColumn("column", new SqlIntegerDataType());

        public void TestProcess(IAnalysisServicesServerConnectionInfo cubeConnectionInfo, IWarehouseServer warehouseServer, IWarehouseConnectionInfo warehouseConnectionInfo)
        {
            using (var server = _connectionFactory.Create(cubeConnectionInfo))
            {
                try
                {
                    CreateCubeDatabase(server);
                    TryProcessTestCube(server, warehouseServer, warehouseConnectionInfo);
                }
                finally
                {
                    // This runs even when creation threw; DropCubeDatabase copes with the database
                    // not being found.
                    DropCubeDatabase(server);
                }
            }
        }

        private void TryProcessTestCube(Server server, IWarehouseServer warehouseServer, IWarehouseConnectionInfo warehouseConnectionInfo)
        {
            using (var warehouseExecutor = GetWarehouseCommandExecutor(warehouseServer))
            {
                try
                {
                    // && makes the table step run only after the warehouse was created, and
                    // processing only after both succeed.
                    if (TryCreateWarehouse(warehouseExecutor) && TryCreateWarehouseTable(warehouseExecutor, warehouseConnectionInfo))
                    {
                        ProcessTestCube(server, warehouseConnectionInfo);
                    }
                }
                finally
                {
                    // This also runs when warehouse creation failed, so a partly created warehouse
                    // still gets a drop attempt.
                    DropWarehouse(warehouseExecutor);
                }
            }
        }

        private IWarehouseCommandExecutor GetWarehouseCommandExecutor(IWarehouseServer warehouseServer)
        {
            return warehouseServer.CreateWarehouseConnectionProvider(DatabaseOwner).CreateCommandExecutor();
        }

        private void ProcessTestCube(Server server, IWarehouseConnectionInfo warehouseConnectionInfo)
        {
            // The alter comes before the process command in the batch, so the test cube definition
            // is sent before processing is requested. CancellationToken.None means the batch
            // cannot be cancelled from here.
            _xmlaExecutor.ExecuteXmlaAsBatch(server, new[]
            {
                GetCubeAlterXmla(warehouseConnectionInfo),
                GetProcessXmla(server)
            }, _logger, CancellationToken.None);
        }

        private string GetCubeAlterXmla(IWarehouseConnectionInfo warehouseConnectionInfo)
        {
            var dataSource = CreateDummyDataSource(warehouseConnectionInfo);
            // The cube is defined over the resolved test table and the shared test column, reading
            // through a data source made for the warehouse connection.
            return SerializationHelper.Serialize(new TestCubeCreator(DatabaseOwner.DatabaseName, dataSource, GetTestWarehouseTableId(warehouseConnectionInfo), TestWarehouseColumn).GenerateAlter());
        }

        private DataSource CreateDummyDataSource(IWarehouseConnectionInfo warehouseConnectionInfo)
        {
            return new DataSource
            {
                Id = _cubeIdentifiersGenerator.GenerateDataSourceId(),
                Name = _cubeIdentifiersGenerator.GenerateDataSourceName(),
                Timeout = "PT0S",
                ImpersonationInfo = new DataSourceImpersonationInfo(warehouseConnectionInfo.GetImpersonationContext()),
                ConnectionString = warehouseConnectionInfo.AnalysisServicesConnectionString,
                ManagedProvider = warehouseConnectionInfo.AnalysisServicesManagedProvider
            };
        }

        private string GetProcessXmla(Server server)
        {
            // This needs the database created by CreateCubeDatabase; the AMO object is disposed
            // once the process XMLA text has been produced.
            using (var db = GetDatabase(server))
            {
                return _analysisServicesProcessXmlaProvider.GetProcessXmla(db, ProcessType.ProcessFull);
            }
        }

        private static NamedTableId GetTestWarehouseTableId(IWarehouseConnectionInfo warehouseConnectionInfo)
        {
            // Both callers resolve the table the same way, so the created table and the table the
            // cube alter refers to agree.
            return warehouseConnectionInfo.SchemaInfo.Resolve(new PelvazoTableId("table"));
        }

        private static bool TryCreateWarehouse(IWarehouseCommandExecutor commandExecutor)
        {
            try
            {
                commandExecutor.CreateWarehouse(Collation.DictionarySort());
                return true;
            }
            catch (Exception e)
            {
                // Exceptions for which AlwaysThrow() is true are rethrown unchanged; all others
                // become a false result.
                if (e.AlwaysThrow()) throw;

                // Suppress exception because exception should either be presented to user during "Test Publishing" in GarmeFen Studio
                // or handled via warnings handling if this is called from elsewhere
                return false;
            }
        }

        private static bool TryCreateWarehouseTable(IWarehouseCommandExecutor warehouseExecutor, IWarehouseConnectionInfo warehouseConnectionInfo)
        {
            try
            {
                // Because the method is static, it logs through Serilog's global Log.Logger rather
                // than the injected _logger.
                warehouseExecutor.CreateOrRecreateTable(GetTestWarehouseTableId(warehouseConnectionInfo), new WarehouseTableSchema(new[] { TestWarehouseColumn }), Log.Logger, CancellationToken.None);
                return true;
            }
            catch (Exception e)
            {
                if (e.AlwaysThrow()) throw;

                // Suppress exception because exception should either be presented to user during "Test Publishing" in GarmeFen Studio
                // or handled via warnings handling if this is called from elsewhere
                return false;
            }
        }

        private static void DropWarehouse(IWarehouseCommandExecutor commandExecutor)
        {
            try
            {
                commandExecutor.DropWarehouse();
            }
            catch (Exception e)
            {
                // Apart from AlwaysThrow cases, a failed drop is only logged through the global
                // logger. Since this runs in a finally block, a throw here could otherwise hide an
                // earlier exception from the try block.
                if (e.AlwaysThrow()) throw;

                // Suppress exception because failing to drop a temporary database is not fatal
                Log.Warning(e, "An error occurred while dropping warehouse after test");
            }
        }

        private void CreateCubeDatabase(Server server)
        {
            try
            {
                var databaseCreator = new CubeDatabaseCreator(new DatabaseAnnotator());
                databaseCreator.CreateDatabaseIfRequired(server, DatabaseOwner);
            }
            catch (Exception e)
            {
                // Everything else is wrapped in CubeCreationException, which still passes through
                // the finally drop in TestProcess.
                if (e.AlwaysThrow()) throw;

                // Exceptions to be thrown to user during "Test Publishing"
                throw new CubeCreationException(e);
            }
        }

        private void DropCubeDatabase(Server server)
        {
            try
            {
                using (var db = GetDatabase(server))
                {
                    // ?. skips the drop when no database of that name is found.
                    db?.Drop();
                }
            }
            catch (Exception e)
            {
                if (e.AlwaysThrow()) throw;
                
                // Suppress exception because failing to drop a temporary database is not fatal
            }
        }

        private Database GetDatabase(Server server)
        {
            return server.Databases.FindByName(DatabaseOwner.DatabaseName);
        }
    }
}
