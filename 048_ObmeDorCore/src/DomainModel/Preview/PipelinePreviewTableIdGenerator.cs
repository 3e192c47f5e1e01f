/*
 * Supplies table ids for pipelines in preview by reading the id most recently created in that
 * pipeline's preview context, rather than creating a new one.
 */
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Relational;
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.DomainModel.Preview;

internal class PipelinePreviewTableIdGenerator : IPipelineTableIdGenerator
{
    private readonly IPreviewContextProvider previewContextProvider;

    public PipelinePreviewTableIdGenerator(IPreviewContextProvider previewContextProvider)
    {
        this.previewContextProvider = previewContextProvider;
    }

    public ITableId CreateTableId(IPipeline pipeline)
    {
        // The null-forgiving operator only silences the compiler; the result is whatever the
        // preview context last recorded for this pipeline.
        var tableId = previewContextProvider.GetPreviewContext(pipeline)
            .LastCreatedTableId!;
        return tableId;
    }
}
