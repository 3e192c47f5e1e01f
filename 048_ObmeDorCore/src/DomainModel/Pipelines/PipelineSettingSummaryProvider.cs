/*
 * Collects a read-only summary of a pipeline's settings from four sources: the steps, the loader,
 * the composite keys and the history relationships. Each step is summarized by the step provider
 * in the pipeline's step order. The loader summary is the only part that receives the cancellation
 * token. Composite keys and history relationships are mapped into summary records and sorted, so
 * their order depends on their own values and not on the order the providers return them. Every
 * part is materialized with ToList when the summary is built.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.SummaryModel;

namespace ObmeDor.Core.DomainModel.Pipelines
{
    public class PipelineSettingSummaryProvider : IPipelineSettingSummaryProvider
    {
        private readonly ILoaderSettingSummaryProvider _loaderSettingSummaryProvider;
        private readonly ICompositeKeysProvider _compositeKeysProvider;
        private readonly IHistoryRelationshipSummaryProvider _historyRelationshipSummaryProvider;
        private readonly IHistoryRelationshipJudge _historyRelationshipJudge;
        private readonly StepSettingSummaryProvider _stepSettingsSummaryProvider;

        public PipelineSettingSummaryProvider(ILoaderSettingSummaryProvider loaderSettingSummaryProvider,
            ICompositeKeysProvider compositeKeysProvider, IHistoryRelationshipSummaryProvider historyRelationshipSummaryProvider,
            IHistoryRelationshipJudge historyRelationshipJudge, StepSettingSummaryProvider settingSummaryProvider)
        {
            _loaderSettingSummaryProvider = loaderSettingSummaryProvider;
            _compositeKeysProvider = compositeKeysProvider;
            _historyRelationshipSummaryProvider = historyRelationshipSummaryProvider;
            _historyRelationshipJudge = historyRelationshipJudge;
            _stepSettingsSummaryProvider = settingSummaryProvider;
        }

        /// <summary>
        /// Each part is evaluated once here, so later changes to the pipeline do not show up in the
        /// returned summary.
        /// </summary>
        public PipelineSettingSummary SummarizeSettings(IPipeline pipeline, CancellationToken cancellationToken) =>
            new PipelineSettingSummary(
                stepSettingSummaries: pipeline.Steps.Select(c => _stepSettingsSummaryProvider.SummarizeSettings(c, pipeline)).ToList(),
                loaderSettingSummary: _loaderSettingSummaryProvider.SummarizeSettings(pipeline, cancellationToken),
                compositeKeySettingSummaries: GetCompositeKeySettingSummaries(pipeline).ToList(),
                historyRelationshipSummaries: GetHistoryRelationshipSummaries(pipeline).ToList()
            );

        /// <summary>
        /// Copies the column name, key column names and hashed flag of each composite key the
        /// provider reports for the pipeline's schema, and orders them by column name.
        /// </summary>
        private IEnumerable<CompositeKeySettingSummary> GetCompositeKeySettingSummaries(IPipeline pipeline) =>
            _compositeKeysProvider.GetCompositeKeys(pipeline, pipeline.Schema, false).Select(c => new CompositeKeySettingSummary(
                    columnName: c.ColumnName,
                    keyColumnNames: c.KeyColumnNames,
                    hashed: c.Hashed
                ))
                .OrderBy(c => c.ColumnName);

        /// <summary>
        /// Keeps only cube relationships that have a history revision inference column and that the
        /// judge accepts as pointing at a history pipeline. Results are ordered by history step id,
        /// then by inference column id.
        /// </summary>
        private IEnumerable<HistoryRelationshipSummary> GetHistoryRelationshipSummaries(IPipeline pipeline) =>
            pipeline.CubeRelationships.Where(r => r.HistoryRevisionInferenceColumn != null).Where(_historyRelationshipJudge.IsRelationshipToHistoryPipeline)
                .Select(r => _historyRelationshipSummaryProvider.Summarize(r))
                .OrderBy(c => c.HistoryStepId)
                .ThenBy(c => c.InferenceColumnId);
    }
}
