/*
 * Creates cube processors for an Analysis Services connection. It first builds the model security
 * asynchronously, then checks the configured cube's storage engine. A tabular cube gets a tabular
 * processor that receives only the pipelines marked for tabular. Any other engine gets a
 * multidimensional processor that receives every pipeline plus a parallelism limit from the cube
 * settings. Both paths derive the warehouse connection from the current model and pass the
 * caller's connection info through unchanged.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources.DataSources;
using ObmeDor.AnalyticEngine.AnalysisServices;
using ObmeDor.Core.Analytics;
using ObmeDor.Core.Analytics.TabularModel;
using ObmeDor.Core.Cube;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Security;
using ObmeDor.Ssas.Common;
using ObmeDor.Ssas.Tabular;

namespace ObmeDor.UI.ModelServers.Processing
{
    using ModelSecurity = ObmeDor.Core.Security.ModelSecurity;
    /// <summary>
    /// Registered both under its own interface and as the generic factory for Analysis Services
    /// connections, so either one resolves to this class.
    /// </summary>
    [InstancePerDependency( As = new[] {typeof( IConfiguredAnalysisServicesCubeProcessorFactory ), typeof( ICubeProcessorFactory<IAnalysisServicesServerConnectionInfo> )} )]
    class ConfiguredAnalysisServicesCubeProcessorFactory : IConfiguredAnalysisServicesCubeProcessorFactory
    {
        private readonly IAnalysisServicesCubeProcessorFactory _analysisServicesCubeProcessorFactory;
        private readonly IModelSecurityFactory _securityFactory;
        private readonly IWarehouseServerProvider _warehouseServerProvider;
        private readonly IReadOnlyModel _model;
        private readonly ITabularCubeProcessorFactory _tabularCubeProcessorFactory;
        private readonly ICubeServerProvider _cubeServerProvider;

        public ConfiguredAnalysisServicesCubeProcessorFactory(
            IAnalysisServicesCubeProcessorFactory analysisServicesCubeProcessorFactory,
            IModelSecurityFactory securityFactory, IWarehouseServerProvider warehouseServerProvider,
            IReadOnlyModel model, ITabularCubeProcessorFactory tabularCubeProcessorFactory,
            ICubeServerProvider cubeServerProvider )
        {
            _analysisServicesCubeProcessorFactory = analysisServicesCubeProcessorFactory;
            _securityFactory = securityFactory;
            _warehouseServerProvider = warehouseServerProvider;
            _model = model;
            _tabularCubeProcessorFactory = tabularCubeProcessorFactory;
            _cubeServerProvider = cubeServerProvider;
        }

        // Read on every call, so it reflects the provider's current cube rather than a value
        // captured at construction.
        private StorageEngine StorageEngine => _cubeServerProvider.Cube.StorageEngine;

        public async Task<ICubeProcessor> CreateProcessor( IAnalysisServicesServerConnectionInfo connectionInfo,
            IReadOnlyList<IPipeline> pipelinesToProcess, CancellationToken cancellationToken )
        {
            // Security is built before the engine is chosen, so cancellation stops the work before
            // any processor exists. ConfigureAwait(false) lets the rest of the method continue off
            // the caller's context.
            ModelSecurity security = await _securityFactory.CreateSecurity( cancellationToken ).ConfigureAwait( false );

            // Only StorageEngine.Tabular picks the tabular path; every other engine value falls
            // through to multidimensional.
            return StorageEngine == StorageEngine.Tabular
                ? TabularCubeProcessor( connectionInfo, pipelinesToProcess, security )
                : MultiDimensionalCubeProcessor( connectionInfo, pipelinesToProcess, security );
        }

        private ICubeProcessor MultiDimensionalCubeProcessor( IAnalysisServicesServerConnectionInfo connectionInfo,
            IReadOnlyList<IPipeline> pipelinesToProcess, ModelSecurity security )
        {
            return _analysisServicesCubeProcessorFactory.CreateProcessor( pipelinesToProcess, security,
                _warehouseServerProvider.Warehouse.CreateWarehouseConnectionInfo( _model ), connectionInfo,
                new AnalysisServicesCubeConfiguration( _cubeServerProvider.Cube.MaxParallel ) );
        }

        private ICubeProcessor TabularCubeProcessor( IAnalysisServicesServerConnectionInfo connectionInfo,
            IReadOnlyList<IPipeline> pipelinesToProcess, ModelSecurity security )
        {
            // Pipelines not marked for tabular are filtered out here, while the multidimensional
            // path receives the full list.
            return _tabularCubeProcessorFactory.CreateProcessor(
                pipelinesToProcess.Where( p => p.IsPipelineForTabular() ).ToList(), security,
                _warehouseServerProvider.Warehouse.CreateWarehouseConnectionInfo( _model ), connectionInfo );
        }
    }
}
