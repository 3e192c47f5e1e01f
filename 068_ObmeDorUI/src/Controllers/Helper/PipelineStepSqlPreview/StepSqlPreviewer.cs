/*
 * Previews a SQL statement for one pipeline step against the warehouse. Preview first runs the
 * step's preview job through the job runner, which throws on validation failure, preview failure
 * or cancellation. CreateQuery then builds a query whose input table is the previous step's table
 * (or the loader job's table when no step precedes) and whose output table is the preview job's
 * table. The query is executed synchronously on the shared command executor, timed, and wrapped as
 * a SampledDataTable together with the pipelines the job sampled.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Preview;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Relational.Query;
using ObmeDor.SqlGraph;
using Pelvazo.Utilities;

namespace ObmeDor.UI.Controllers.Helper.PipelineStepSqlPreview
{
    public class StepSqlPreviewer : IStepSqlPreviewer
    {
        private readonly IWarehouseOperationContext _warehouseOperationContext;
        private readonly IPipelinePreviewTableIds _pipelineTableProvider;
        private readonly IPreviewPipelineStepJobRunner _previewPipelineStepJobRunner;
        private readonly IStepSqlPreviewTokenReplacerFactory _previewTokenReplacerFactory;
        private readonly IPipelinePreviewSampledDataTableFactory _pipelinePreviewSampledDataTableFactory;
        private readonly ITableIdGeneratorFactory _tableIdGeneratorFactory;

        public StepSqlPreviewer(IWarehouseOperationContext warehouseOperationContext,
                                IPipelinePreviewTableIds pipelineTableProvider,
                                IPreviewPipelineStepJobRunner previewPipelineStepJobRunner,
                                IStepSqlPreviewTokenReplacerFactory previewTokenReplacerFactory,
                                IPipelinePreviewSampledDataTableFactory pipelinePreviewSampledDataTableFactory,
                                ITableIdGeneratorFactory tableIdGeneratorFactory)
        {
            _warehouseOperationContext = warehouseOperationContext;
            _pipelineTableProvider = pipelineTableProvider;
            _previewPipelineStepJobRunner = previewPipelineStepJobRunner;
            _previewTokenReplacerFactory = previewTokenReplacerFactory;
            _pipelinePreviewSampledDataTableFactory = pipelinePreviewSampledDataTableFactory;
            _tableIdGeneratorFactory = tableIdGeneratorFactory;
        }

        public async Task<(SampledDataTable, TimeSpan span)> Preview(IPipeline pipeline,
                                                                                    Guid stepId,
                                                                                    ITokenizedSqlStatement sqlExpression,
                                                                                    SourcePreviewSize sourcePreviewSize,
                                                                                    bool useProcessedDataIfAvailable,
                                                                                    CancellationToken cancellationToken)
        {
            // The pipeline references in the statement's tokens are passed as the job's extra
            // dependencies.
            IPreviewPipelineStepJob completedJob = await _previewPipelineStepJobRunner.RunJob(pipeline,
                                                                                               // This actually runs the step, so obviously any changes we carry out afterwards cannot be saved.
                                                                                               pipeline[stepId],
                                                                                               sourcePreviewSize,
                                                                                               useProcessedDataIfAvailable,
                                                                                               sqlExpression.Tokens,
                                                                                               cancellationToken)
                                                                    .ConfigureAwait(false);

            QStatementQuery query = CreateQuery(pipeline, sqlExpression, stepId, completedJob);

            // Only the query execution is timed; the preview job run above and the table
            // reordering below are excluded from the returned span.
            var stopwatch = Stopwatch.StartNew();
            // ExecuteTableQuery returns a table rather than a task, so this async method blocks
            // its thread while the query runs; the token is passed through to it.
            IDataTable result = _warehouseOperationContext.CommandExecutor.ExecuteTableQuery(query, cancellationToken);
            stopwatch.Stop();

            // The empty column order passes no preferred order to the column sorter.
            return (_pipelinePreviewSampledDataTableFactory.Create(result,
                                                                   PreviewJobSampledPipelineProvider.GetSampledPipelines(completedJob).ToList(),
                                                                   Enumerable.Empty<string>()), 
                    stopwatch.Elapsed);
        }

        /// <remarks>
        /// We need to create a table id generator that is capable of resolving the TokenisedSqlStatement's referenced pipelines. 
        /// <para>At the moment, we don't need the pipeline steps themselves resolving as we use the output table replacer from the 
        /// step we are previewing, and the input table replacer from the step before. All we need is a token list.</para>
        /// </remarks>
        QStatementQuery CreateQuery(IPipeline pipeline,
                                    ITokenizedSqlStatement sqlExpression, 
                                    Guid stepId,
                                    IPreviewPipelineStepJob completedJob)
        {
            // StepBefore uses TakeWhile to keep steps up to, but not including, stepId, so
            // LastOrDefault yields the step just before it. For steps A, B, C and stepId C the
            // result is Found(B) and B's table is the input. For stepId A nothing is taken,
            // LastOrDefault gives null, ?? supplies NotFound, and the preview job loader's table
            // is used instead. An id absent from the pipeline lets every step through, so the last
            // step is returned.
            ITableId inputTableForStep = StepBefore(pipeline, stepId).Match(result => GetTableForStep(pipeline, result.Value),
                                                                            notFound => completedJob.LoaderJob.TableId);

            // Every token is resolved up front into a list, and table ids come from a preview
            // generator bound to the same command executor that will run the query.
            var tokenProvider = new TokensProvider(sqlExpression.Tokens.Select(p => p.Resolve()) .ToList(),
                                                   _tableIdGeneratorFactory.CreateForPreview(_warehouseOperationContext.CommandExecutor));
                                                                                                                   
            // Current-table tokens map to the preview job's TableId.
            var replacers = _previewTokenReplacerFactory.Create(pipeline, inputTableForStep, completedJob.TableId);

            return new QStatementQuery(sqlExpression.Statement, tokenProvider, replacers);
        }

        /// <summary>
        /// Looks up the table id for any step through the preview table provider, using the same
        /// command executor as the query.
        /// </summary>
        ITableId GetTableForStep(IPipeline pipeline, IStep step) => _pipelineTableProvider.GetStepTableId(pipeline, step, _warehouseOperationContext.CommandExecutor);

        // Note: we're purposefully using IReadOnlyCollection<IStep>.TakeWhile() instead of ImmutableList<IStep>.TakeWhile() here
        // because it avoids allocating an enormous number of redundant steps.
        static SearchResult<IStep> StepBefore(IPipeline pipeline, Guid stepId) => SafeUtils.Safe(pipeline.Steps
                                                                                                          .TakeWhile(s => s.Id != stepId)
                                                                                                          .LastOrDefault(),
                                                                                                  SearchResult.Found<IStep>)
                                                                                  ?? SearchResult.NotFound<IStep>();
    }

    /// <summary>
    /// Adds no members beyond those of Exception.
    /// </summary>
    class TableNotFoundException : Exception { }
}
