using System.Collections.Generic;

namespace ObmeDor.SummaryModel
{
    /// <summary>
    /// Summary of everything a pipeline's published tables were built from: its steps, its loader,
    /// its composite keys and its history relationships. Stored as JSON beside the tables and
    /// compared with the current summary to tell whether they are stale.
    /// </summary>
    public record PipelineSettingSummary
    {
        public PipelineSettingSummary(
            IReadOnlyList<StepSettingSummary> stepSettingSummaries,
            ILoaderSettingSummary loaderSettingSummary,
            IReadOnlyList<CompositeKeySettingSummary> compositeKeySettingSummaries,
            IReadOnlyList<HistoryRelationshipSummary> historyRelationshipSummaries)
        {
            StepSettingSummaries = stepSettingSummaries;
            LoaderSettingSummary = loaderSettingSummary;
            CompositeKeySettingSummaries = compositeKeySettingSummaries;
            HistoryRelationshipSummaries = historyRelationshipSummaries;
        }

        public IReadOnlyList<StepSettingSummary> StepSettingSummaries { get; init; }
        public ILoaderSettingSummary LoaderSettingSummary { get; init; }
        public IReadOnlyList<CompositeKeySettingSummary> CompositeKeySettingSummaries { get; init; }
        public IReadOnlyList<HistoryRelationshipSummary> HistoryRelationshipSummaries { get; init; }
    }

    /// <summary>
    /// Summary of one step: the summaries of the warehouse transforms it applies, in order.
    /// </summary>
    public record StepSettingSummary(IReadOnlyList<IWarehouseTransformSettingSummary> WarehouseTransforms);

    /// <summary>
    /// Summary of one composite key column: its name, the columns it is built from and whether it is
    /// hashed.
    /// </summary>
    public record CompositeKeySettingSummary
    {
        public CompositeKeySettingSummary(string columnName, IReadOnlyList<string> keyColumnNames, bool hashed)
        {
            ColumnName = columnName;
            KeyColumnNames = keyColumnNames;
            Hashed = hashed;
        }

        public string ColumnName { get; init; }
        public IReadOnlyList<string> KeyColumnNames { get; init; }
        public bool Hashed { get; init; }
    }

    /// <summary>
    /// Summary of a relationship to a history pipeline: the history step, the column the revision is
    /// inferred from and the lookup columns the reporting mode adds.
    /// </summary>
    public record HistoryRelationshipSummary(
        string HistoryStepId,
        string InferenceColumnId,
        string RevisionColumn,
        string CompensatingColumn,
        HistoryRelationshipSnapshotDateSummary SnapshotDate);

    /// <summary>
    /// The snapshot date column of a snapshotting history relationship and the time zone of its dates.
    /// </summary>
    public record HistoryRelationshipSnapshotDateSummary(string SnapshotDateColumn, string TimeZoneId);
}
