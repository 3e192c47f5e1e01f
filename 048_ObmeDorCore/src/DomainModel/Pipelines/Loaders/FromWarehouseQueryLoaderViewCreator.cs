using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Serilog;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Preview;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Relational.Query;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

/// <summary>
/// Creates a warehouse query loader's staging view (written from its callers and SqlTransform, which turns the SQL
/// step's statement into SQL the same way; no file was in the tree): the statement with each pipeline token ({0},
/// {1}, ...) replaced by that pipeline's table and its parameters resolved against the pipeline's. Published: the
/// processed tables. Preview: this run's preview tables, or the processed table where asked and it exists; the
/// preview size's row limit applies.
/// </summary>
public class FromWarehouseQueryLoaderViewCreator : IFromWarehouseQueryLoaderViewCreator
{
    private readonly ITableIdGeneratorFactory _tableIdGeneratorFactory;
    private readonly IPipelineParametersProvider _pipelineParametersProvider;

    public FromWarehouseQueryLoaderViewCreator(ITableIdGeneratorFactory tableIdGeneratorFactory, IPipelineParametersProvider pipelineParametersProvider)
    {
        _tableIdGeneratorFactory = tableIdGeneratorFactory;
        _pipelineParametersProvider = pipelineParametersProvider;
    }

    public void CreatePublishView(IPipeline<IFromWarehouseQueryLoader> pipeline, IWarehouseOperationContext warehouseContext,
        IProcessingContext context, ILogger logger, CancellationToken cancellationToken)
    {
        var processIds = _tableIdGeneratorFactory.CreateForProcess();
        var tokens = pipeline.Loader.SqlStatement.Tokens.ResolveValid().Select(processIds.CreateWarehouseTableId).ToArray();
        warehouseContext.CreateAndStorePublishedView(context.StagingTable, StatementQuery(pipeline, tokens), pipeline, logger, cancellationToken);
        context.AddView(context.StagingTable);
    }

    public void CreatePreviewView(IPipeline<IFromWarehouseQueryLoader> pipeline, IWarehouseCommandExecutor executor, IPreviewContext context,
        PreviewSettings previewSettings, bool useProcessedDataIfAvailable, ILogger logger, CancellationToken cancellationToken)
    {
        var previewIds = _tableIdGeneratorFactory.CreateForPreview(executor);
        var processIds = _tableIdGeneratorFactory.CreateForProcess();
        var tokens = pipeline.Loader.SqlStatement.Tokens.ResolveValid()
            .Select(p => useProcessedDataIfAvailable && processIds.CreateWarehouseTableId(p) is var processed
                         && (executor.TableExists(processed, cancellationToken) || executor.ViewExists(processed, cancellationToken))
                ? processed
                : previewIds.CreateWarehouseTableId(p))
            .ToArray();
        var query = new QSelect(StatementQuery(pipeline, tokens)) { Top = previewSettings.NumberOfRowsToUseFor(context.PreviewSize) };
        executor.CreateViewForPreview(context.StagingTable, query, logger, cancellationToken);
        context.AddView(context.StagingTable);
    }

    private QStatementQuery StatementQuery(IPipeline<IFromWarehouseQueryLoader> pipeline, IReadOnlyList<ITableId> tokens) =>
        new(pipeline.Loader.SqlStatement.Statement, new TableTokens(tokens),
            new ISqlTokenReplacer[]
            {
                new ParametersSqlTokenReplacer(new ParameterResolver(_pipelineParametersProvider.ParametersFor(pipeline)),
                    new ParameterTokenReplacer(), new ParameterListValueProvider(new InClauseExpressionValueSplitter()))
            })
        {
            ExplicitAlias = "InnerQuery"
        };

    private sealed class TableTokens : ITokensProvider
    {
        public TableTokens(IReadOnlyList<ITableId> tokens) => Tokens = tokens;

        public IEnumerable<ITableId> Tokens { get; }
    }
}
