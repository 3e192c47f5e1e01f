/*
 * Publishes a step's transforms for processing or as a preview, and builds the view dependencies
 * each path needs. Preview also covers a single calculation column and a SQL step's expression.
 */
using System.Collections.Generic;
using System.Threading;
using Serilog;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.Warehouse;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps
{
    public interface IStepTransformsPublisher
    {
        /// <summary>
        /// Processing dependencies need only the pipeline and the step.
        /// </summary>
        IEnumerable<PipelineWarehouseViewDependency> BuildViewDependencies(IPipeline pipeline, IStep step);
        /// <summary>
        /// Processing publish takes a warehouse operation context and the actual load type.
        /// </summary>
        void Publish(IProcessingContext context, IPipeline pipeline, IStep step, IWarehouseOperationContext warehouseContext, ActualLoadType actualLoadType, ILogger logger, CancellationToken cancellationToken);
        /// <summary>
        /// Preview dependencies also need the command executor.
        /// </summary>
        IEnumerable<PipelineWarehouseViewDependency> BuildPreviewViewDependencies(IPipeline pipeline, IStep step, IWarehouseCommandExecutor executor);
        void PublishPreview(IPreviewContext context, IPipeline pipeline, IStep step, IWarehouseCommandExecutor executor, ILogger logger, CancellationToken cancellationToken);
        /// <summary>
        /// Previews just one calculation column, given by its column id.
        /// </summary>
        void PublishCalculationColumnPreview(IPreviewContext context, IPipeline pipeline, IStep step, IWarehouseCommandExecutor executor, Relational.ColumnId columnId, ILogger logger, CancellationToken cancellationToken);
        /// <summary>
        /// Typed to ISqlStep, so only SQL steps can have their expression previewed.
        /// </summary>
        void PublishSqlStepExpressionPreview(IPreviewContext context, IPipeline pipeline, ISqlStep step, IWarehouseCommandExecutor executor, ILogger logger, CancellationToken cancellationToken);
    }
}
