/*
 * Produces temporary table ids for pipeline previews, both for a pipeline's main table and for its
 * history tables, by asking the preview temp-table id provider.
 */
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.Relational;

public class PipelinePreviewWarehouseTableIdGenerator : ITableIdGenerator, IPipelineTableIdGenerator, IPreviewTableIdGenerator
{
    private readonly IPreviewTempTableIdProvider tableIdProvider;

    public PipelinePreviewWarehouseTableIdGenerator(IPreviewTempTableIdProvider tableIdProvider)
    {
        this.tableIdProvider = tableIdProvider;
    }

    /// <summary>
    /// The main preview table is named from the pipeline's derived database name, while history
    /// tables below are keyed by the pipeline and the history step id.
    /// </summary>
    public IPreviewTableId CreateTableId(IPipeline pipeline) => tableIdProvider.CreatePreviewTempWarehouseTableId(pipeline.DerivedPipelineName.Database);
    public IPreviewTableId CreateHistoryTableId(IPipeline pipeline, IHistoryStep historyStep) => tableIdProvider.CreatePreviewTempHistoryTableId(pipeline, historyStep.Id);
    /// <summary>
    /// These explicit implementations forward to the public methods, so callers through the
    /// interfaces get an ITableId while direct callers get the more specific IPreviewTableId.
    /// </summary>
    ITableId ITableIdGenerator.CreateHistoryTableId(IPipeline pipeline, IHistoryStep historyStep) => CreateHistoryTableId(pipeline, historyStep);
    ITableId IPipelineTableIdGenerator.CreateTableId(IPipeline pipeline) => CreateTableId(pipeline);
}
