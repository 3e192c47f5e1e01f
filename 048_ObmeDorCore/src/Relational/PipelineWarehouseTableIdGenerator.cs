/*
 * Returns the table ids already stored on the pipeline and on the history step, without generating
 * new ones.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.Relational;

[SingleInstance(AsImplementedInterfaces = false)]
public class PipelineWarehouseTableIdGenerator : ITableIdGenerator, IPipelineTableIdGenerator
{
    /// <summary>
    /// The pipeline argument is unused for history tables; only the step's own id is returned.
    /// </summary>
    public ITableId CreateTableId(IPipeline pipeline) => pipeline.WarehouseTableId;

    public ITableId CreateHistoryTableId(IPipeline pipeline, IHistoryStep historyStep) => historyStep.HistoryTableId;
}
