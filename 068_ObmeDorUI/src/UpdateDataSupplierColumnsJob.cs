/*
 * Adds the data-source and source-table columns to each given pipeline, adds those columns to the
 * pipeline's keys, and then creates relationship mappings for those columns. The mappings are made
 * between the given pipelines and every pipeline in the model, in both directions.
 */
using Pelvazo.Attributes;
using System. Collections. Generic;
using System. Threading;
using Serilog;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel; 
using ObmeDor.Core.DomainModel.Pipelines; 
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.Core.DomainModel.Pipelines.Loaders; 
using ObmeDor.Core.DomainModel.Pipelines.Updaters;
using ObmeDor.Core.Jobs;
using ObmeDor.Core.DomainModel.Processing.Jobs;

namespace ObmeDor.UI. Jobs
{
    internal class UpdateDataSupplierColumnsJob: Job, IUpdateDataSupplierColumnsJob
    {
        [NotNull]
        private readonly IReadOnlyList<IPipeline<IFromDataSourceTableLoader>> _pipelines;

        [NotNull]
        private readonly IDataSupplierMappingsUpdater _dataSupplierMappingsUpdater;

        [NotNull]
        private readonly IReadOnlyModel _model;

        [NotNull]
        private readonly IDataSupplierColumnsAdder _dataSupplierColumnsAdder;
        [NotNull]
        private readonly IDataSupplierKeyColumnsUpdater _dataSupplierKeyColumnsUpdater;

        public UpdateDataSupplierColumnsJob(
            [NotNull] IReadOnlyList<IPipeline<IFromDataSourceTableLoader>> pipelines,
            [NotNull] IDataSupplierMappingsUpdater dataSupplierMappingsUpdater,
            [NotNull] IReadOnlyModel model, 
            [NotNull] IDataSupplierColumnsAdder dataSupplierColumnsAdder, 
            [NotNull] IDataSupplierKeyColumnsUpdater dataSupplierKeyColumnsUpdater)
        {
            _pipelines = pipelines;
            _dataSupplierMappingsUpdater = dataSupplierMappingsUpdater;
            _model = model;
            _dataSupplierColumnsAdder = dataSupplierColumnsAdder;
            _dataSupplierKeyColumnsUpdater = dataSupplierKeyColumnsUpdater;
        }

        /// <summary>
        /// Continue is the error behavior this job reports to the job framework.
        /// </summary>
        public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.Continue;

        protected override void PerformAction(ILogger logger, CancellationToken cancellationToken)
        {
            // Per pipeline, both columns are added before either is added to the keys.
            _pipelines.ForEach(p =>
            {
                _dataSupplierColumnsAdder.AddDataSourceColumn(p);
                _dataSupplierColumnsAdder.AddSourceTableColumn(p);
                _dataSupplierKeyColumnsUpdater.AddDataSourceColumnToKeys(p);
                _dataSupplierKeyColumnsUpdater.AddSourceTableColumnToKeys(p); 
            });

            // The mapping calls run after the loop, so every given pipeline already has its
            // columns added. Each column kind is mapped twice, once with the given pipelines first
            // and once with all model pipelines first.
            _dataSupplierMappingsUpdater.AddSourceTableColumnRelationshipMappings(_pipelines, _model.AllPipelines);
            _dataSupplierMappingsUpdater.AddSourceTableColumnRelationshipMappings(_model.AllPipelines, _pipelines);
            _dataSupplierMappingsUpdater.AddDataSourceColumnRelationshipMappings(_pipelines, _model.AllPipelines);
            _dataSupplierMappingsUpdater.AddDataSourceColumnRelationshipMappings(_model.AllPipelines, _pipelines);
        }
    }
}
