using System;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.Warehouse;
using ObmeDor.Ssas.Common;
using ObmeDor.Ssas.Tabular;
using Pelvazo.Exceptions;

namespace ObmeDor.AnalyticEngine.AnalysisServices
{
    /// <summary>
    /// Checks that a tabular server lets this model create its database (CubeProcessTesterFactory.CreateTabular): the
    /// database is created where it is missing and dropped again; an error while creating it is thrown to the caller
    /// as a CubeCreationException, as CubeProcessTester does.
    /// </summary>
    public class TabularCubeProcessTester : ICubeProcessTester
    {
        private readonly ITabularServerConnectionFactory _connectionFactory;
        private readonly IReadOnlyDatabaseOwner _databaseOwner;
        private readonly ITabularCubeDatabaseCreator _databaseCreator;

        public TabularCubeProcessTester(ITabularServerConnectionFactory connectionFactory, IReadOnlyDatabaseOwner databaseOwner,
            ITabularCubeDatabaseCreator databaseCreator)
        {
            _connectionFactory = connectionFactory;
            _databaseOwner = databaseOwner;
            _databaseCreator = databaseCreator;
        }

        public void TestProcess(IAnalysisServicesServerConnectionInfo cubeConnectionInfo, IWarehouseServer warehouseServer,
            IWarehouseConnectionInfo warehouseConnectionInfo)
        {
            using (var server = _connectionFactory.Create(cubeConnectionInfo))
            {
                var existed = server.Databases.ContainsName(_databaseOwner.DatabaseName);
                try
                {
                    _databaseCreator.CreateDatabaseIfRequired(server, _databaseOwner);
                }
                catch (Exception e)
                {
                    if (e.AlwaysThrow()) throw;

                    throw new CubeCreationException(e);
                }
                finally
                {
                    // Only a database this test made is dropped.
                    if (!existed)
                    {
                        server.Databases.FindByName(_databaseOwner.DatabaseName)?.Drop();
                    }
                }
            }
        }
    }
}
