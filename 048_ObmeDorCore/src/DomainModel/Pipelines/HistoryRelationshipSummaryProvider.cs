/*
 * Builds a summary-model description of a history relationship. It resolves the relationship's
 * primary-key pipeline, takes that pipeline's history step, and picks lookup column names
 * according to which of three reporting settings the step holds. The summary combines the step id,
 * the relationship's revision-inference column id and those columns.
 */
using SummaryModel = ObmeDor.SummaryModel;
using ObmeDor.Core.DomainModel.Pipelines.Transforms;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;

namespace ObmeDor.Core.DomainModel.Pipelines
{
    /// <inheritdoc/>
    public class HistoryRelationshipSummaryProvider : IHistoryRelationshipSummaryProvider
    {
        private readonly IHistoryStepProvider _historyStepProvider;
        private readonly IHistoryRelationshipLookupColumnNames _relationshipLookupColumnNames;
        private readonly IReadOnlyModel _model;

        /// <summary>
        /// Instantiate a <see cref="HistoryRelationshipSummaryProvider"/>.
        /// </summary>
        /// <param name="historyStepProvider">Repository / logic for getting a pipeline's history step.</param>
        /// <param name="relationshipLookupColumnNames">Class for getting relationship's lookup column names.</param>
        /// <param name="model">The Model.</param>
        public HistoryRelationshipSummaryProvider(
            IHistoryStepProvider historyStepProvider,
            IHistoryRelationshipLookupColumnNames relationshipLookupColumnNames,
            IReadOnlyModel model)
        {
            _historyStepProvider = historyStepProvider;
            _relationshipLookupColumnNames = relationshipLookupColumnNames;
            _model = model;
        }

        /// <inheritdoc />
        public SummaryModel.HistoryRelationshipSummary Summarize(ICubeRelationship relationship)
        {
            var primaryKeyPipeline = relationship.ResolvePrimaryKey();
            var historyStep = _historyStepProvider.GetHistoryStep(primaryKeyPipeline);
            // Every case uses the revision column as the base date column. The compensating case
            // adds the compensating column name. The snapshotting case adds a snapshot summary
            // made of the snapshot date column and the model's time zone id. The first case sets
            // neither, so both stay null.
            var reportingOptions = historyStep.ReportingSettings.Match<(string baseDateColumn, string compensatingColumn, SummaryModel.HistoryRelationshipSnapshotDateSummary snapshotSettings)>(
                _ => (
                    _relationshipLookupColumnNames.GetRevisionColumnName(relationship),
                    null,
                    null),
                compensatingSettings => (
                    _relationshipLookupColumnNames.GetRevisionColumnName(relationship),
                    _relationshipLookupColumnNames.GetCompensatingColumnName(relationship),
                    null),
                snapshottingSettings => (
                    _relationshipLookupColumnNames.GetRevisionColumnName(relationship),
                    null,
                    new SummaryModel.HistoryRelationshipSnapshotDateSummary(
                        _relationshipLookupColumnNames.GetSnapshotDateColumnName(relationship),
                        (string)_model.TimeZoneId)));
            // The revision-inference column id is read null-conditionally. A relationship without
            // that column, or a column without an id, therefore yields null instead of throwing.
            return new SummaryModel.HistoryRelationshipSummary(
                historyStep.Id.ToString(),
                relationship.HistoryRevisionInferenceColumn?.ColumnId?.ToString(),
                reportingOptions.baseDateColumn,
                reportingOptions.compensatingColumn,
                reportingOptions.snapshotSettings);
        }
    }
}
