using System.Collections.Generic;
using System.Threading;
using Serilog;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps
{
    /// <summary>
    /// Finalises a inline pipeline (a pipeline that produces a view at the end). This interface is here so that we don't need
    /// to expose a <see cref="Modeller.Finalisation.Finalisers.ViewFinaliser"/> from Infrastructure to <see cref="Services.StepGeneratorService"/>
    /// and <see cref="Processing.Scheduling.Pipelines.WarehousePipelineDependencyProvider"/> in  Core, since those classes need to know about a
    /// finaliser. 
    /// </summary>
    public interface IViewFinalizer
    {
        /// <summary>
        /// Lists the warehouse views this pipeline's published view depends on, so schedulers can
        /// order pipelines without knowing the concrete finaliser.
        /// </summary>
        IEnumerable<PipelineWarehouseViewDependency> GetViewDependencies(IPipeline pipeline);

        void PublishViews(Results.IProcessingContext context,
            IPipeline pipeline,
            IWarehouseOperationContext warehouseContext,
            ILogger logger,
            CancellationToken cancellationToken);

        /// <summary>
        /// Wraps the incremental source query for the final view rather than reading from a
        /// materialised table.
        /// </summary>
        IQuerySql GenerateIncrementalQuery(ISelectSource sourceQuery, IPipeline pipeline);
    }
}
