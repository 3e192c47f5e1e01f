/*
 * Performs a full load from a data source into a staging table. The public method runs the load
 * under the retry strategy for the pipeline's retry settings, tied to the caller's cancellation
 * token. Each run reads the process timestamp, reads all source data using the parameter resolver,
 * and copies it into the staging table. It returns the count that Populate reports.
 */
using Serilog;
using System.Threading;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Relational.Data;
using ObmeDor.Core.Source;
using ObmeDor.Core.Warehouse;
using Pelvazo.Utilities;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders
{
    public class FullLoadFromSourceMaterializer : IFullLoadFromSourceMaterializer
    {
        private readonly ITablePopulator tablePopulator;
        private readonly IFromDataSourceDataProvider dataProvider;
        private readonly IHasProcessTimestamp hasProcessTimestamp;
        private readonly IDataSourceMaterializationRetry dataSourceMaterializationRetry;

        public FullLoadFromSourceMaterializer(ITablePopulator tablePopulator, IFromDataSourceDataProvider dataProvider,
            IHasProcessTimestamp hasProcessTimestamp, IDataSourceMaterializationRetry dataSourceMaterializationRetry)
        {
            this.tablePopulator = tablePopulator;
            this.dataProvider = dataProvider;
            this.hasProcessTimestamp = hasProcessTimestamp;
            this.dataSourceMaterializationRetry = dataSourceMaterializationRetry;
        }

        public long MaterializeFullLoad(IPipeline<IFromDataSourceLoader> pipeline,
            ISourceTableMaterializationDefinition materializationDefinition, IParameterResolver parameterResolver,
            MaterializeInfo materializeInfo, IWarehouseCommandExecutor executor,
            IPipelineRetrySettings pipelineRetrySettings, ILogger logger, CancellationToken cancellationToken)
        {
            // The lambda takes the token supplied by the wrapper. If the strategy runs it again,
            // the whole read and copy is repeated with a freshly read timestamp.
            return Configure.Run<long>(
                Configure.CancelOn(
                    this.dataSourceMaterializationRetry.GetMaterializationRetryStrategy(pipelineRetrySettings, logger),
                    cancellationToken),
                token => this.InnerMaterializeFullLoad(pipeline, materializationDefinition, parameterResolver,
                    materializeInfo, executor, logger, token));
        }

        private long InnerMaterializeFullLoad(IPipeline<IFromDataSourceLoader> pipeline,
            ISourceTableMaterializationDefinition materializationDefinition, IParameterResolver parameterResolver,
            MaterializeInfo materializeInfo, IWarehouseCommandExecutor executor, ILogger logger,
            CancellationToken cancellationToken)
        {
            var timestamp = this.hasProcessTimestamp.Get();

            var dataTable = this.dataProvider.ReadAllData(pipeline, materializationDefinition,
                parameterResolver, timestamp, logger, cancellationToken);

            // Copies straight into the staging table, with no temporary table, and passes
            // materializeInfo through to Populate.
            return this.tablePopulator.Populate(materializeInfo, executor, materializationDefinition.StagingTableId,
                dataTable, logger, cancellationToken);
        }
    }
}
