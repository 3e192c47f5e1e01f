/*
 * Creates cube processors for an Azure Analysis Services connection, and they are always tabular
 * processors. It builds the model security asynchronously and keeps only the pipelines marked for
 * tabular. It passes these, with the warehouse connection derived from the current model, to the
 * tabular processor factory. Unlike the on-premises factory, it has no storage engine check and no
 * multidimensional path.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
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
    /// Registered both under its own interface and as the generic factory for Azure Analysis
    /// Services connections.
    /// </summary>
    [InstancePerDependency( As = new[] {typeof( IConfiguredAzureAnalysisServicesCubeProcessorFactory ), typeof( ICubeProcessorFactory<IAzureAnalysisServicesServerConnectionInfo> )} )]
    class ConfiguredAzureAnalysisServicesCubeProcessorFactory : IConfiguredAzureAnalysisServicesCubeProcessorFactory
    {
        private readonly IModelSecurityFactory _securityFactory;
        private readonly IWarehouseServerProvider _warehouseServerProvider;
        private readonly IReadOnlyModel _model;
        private readonly ITabularCubeProcessorFactory _tabularCubeProcessorFactory;

        public ConfiguredAzureAnalysisServicesCubeProcessorFactory( IModelSecurityFactory securityFactory,
            IWarehouseServerProvider warehouseServerProvider, IReadOnlyModel model,
            ITabularCubeProcessorFactory tabularCubeProcessorFactory )
        {
            _securityFactory = securityFactory;
            _warehouseServerProvider = warehouseServerProvider;
            _model = model;
            _tabularCubeProcessorFactory = tabularCubeProcessorFactory;
        }

        public async Task<ICubeProcessor> CreateProcessor( IAzureAnalysisServicesServerConnectionInfo connectionInfo,
            IReadOnlyList<IPipeline> pipelinesToProcess, CancellationToken cancellationToken )
        {
            // Awaited with the caller's token before any processor is built.
            ModelSecurity security = await _securityFactory.CreateSecurity( cancellationToken ).ConfigureAwait( false );

            return TabularCubeProcessor( connectionInfo, pipelinesToProcess, security );
        }

        // Takes the base connection info type, so the Azure connection is passed through as-is.
        // The filter builds a new list and leaves the caller's pipeline list unchanged.
        private ICubeProcessor TabularCubeProcessor( IAnalysisServicesServerConnectionInfo connectionInfo,
            IReadOnlyList<IPipeline> pipelinesToProcess, ModelSecurity security )
        {
            return _tabularCubeProcessorFactory.CreateProcessor(
                pipelinesToProcess.Where( p => p.IsPipelineForTabular() ).ToList(), security,
                _warehouseServerProvider.Warehouse.CreateWarehouseConnectionInfo( _model ), connectionInfo );
        }
    }
}
