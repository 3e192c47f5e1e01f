/*
 * Builds cube process testers for a given database owner, with one method per server kind. The
 * factory is registered as a single shared instance and holds the dependencies both kinds need.
 * Each call creates a fresh tester bound to the owner passed in, so the owner is per-call state
 * and not part of the factory. CreateSsas returns the AMO-based CubeProcessTester, which uses the
 * XMLA executor, AMO connection factory, identifier generator, process XMLA provider and logger.
 * CreateTabular returns a TabularCubeProcessTester that takes only the tabular connection factory
 * and the tabular database creator.
 */
using Autofac.AttributeExtensions;
using Serilog;
using ObmeDor.AnalyticEngine.AnalysisServices.CubeGeneration;
using ObmeDor.Core.DomainModel;
using ObmeDor.Ssas.Common;
using ObmeDor.Ssas.Tabular;

namespace ObmeDor.AnalyticEngine.AnalysisServices
{
    [SingleInstance(As = new[] { typeof(ICubeProcessTesterFactory) })]
    public class CubeProcessTesterFactory : ICubeProcessTesterFactory
    {
        private readonly IAnalysisServicesCubeIdentifiersGenerator _analysisServicesCubeIdentifiersGenerator;
        private readonly IXmlaExecutor _xmlaExecutor;
        private readonly IAmoServerConnectionFactory _connectionFactory;
        private readonly ITabularServerConnectionFactory _tabularServerConnectionFactory;
        private readonly ITabularCubeDatabaseCreator _tabularCubeDatabaseCreator;
        private readonly IAnalysisServicesProcessXmlaProvider _analysisServicesProcessXmlaProvider;
        // The logger is only passed to CubeProcessTester; the tabular tester is built without one.
        private readonly ILogger _logger;

        public CubeProcessTesterFactory(IAnalysisServicesCubeIdentifiersGenerator analysisServicesCubeIdentifiersGenerator, IXmlaExecutor executor, IAmoServerConnectionFactory connectionFactory, ITabularServerConnectionFactory tabularServerConnectionFactory, ITabularCubeDatabaseCreator tabularCubeDatabaseCreator, IAnalysisServicesProcessXmlaProvider analysisServicesProcessXmlaProvider, ILogger logger)
        {
            _analysisServicesCubeIdentifiersGenerator = analysisServicesCubeIdentifiersGenerator;
            _xmlaExecutor = executor;
            _connectionFactory = connectionFactory;
            _tabularServerConnectionFactory = tabularServerConnectionFactory;
            _tabularCubeDatabaseCreator = tabularCubeDatabaseCreator;
            _analysisServicesProcessXmlaProvider = analysisServicesProcessXmlaProvider;
            _logger = logger;
        }

        public ICubeProcessTester CreateSsas(IReadOnlyDatabaseOwner databaseOwner)
        {
            return new CubeProcessTester(databaseOwner, _analysisServicesCubeIdentifiersGenerator, _analysisServicesProcessXmlaProvider, _xmlaExecutor, _connectionFactory, _logger);
        }

        // The tabular tester receives none of the XMLA, identifier or AMO dependencies.
        public ICubeProcessTester CreateTabular(IReadOnlyDatabaseOwner databaseOwner)
        {
            return new TabularCubeProcessTester(_tabularServerConnectionFactory, databaseOwner, _tabularCubeDatabaseCreator);
        }
    }
}
