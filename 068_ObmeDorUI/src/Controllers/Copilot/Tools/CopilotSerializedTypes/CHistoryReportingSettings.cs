/*
 * Immutable record that groups a reporting format with three optional column-settings objects: one
 * for the compensating column, one for the snapshot-date column and one for the revision-date
 * column. Each constructor argument seeds a readonly backing field. An init accessor can overwrite
 * that field only during object initialization, such as in a with expression.
 */
using ObmeDor.CubeModel;
using ObmeDor.SerializationModel;

namespace ObmeDor.UI.Controllers.Copilot.Tools.CopilotSerializedTypes
{
    public record CHistoryReportingSettings(SHistoryReportingFormat ReportingFormat, CColumn? CompensatingColumnSettings, CHistorySnapshotDateColumnSettings? SnapshotDateColumnSettings, CHistoryRevisionDateColumnSettings? RevisionDateColumnSettings)
    {
        /// <summary>
        /// The generated Equals and GetHashCode compare these four backing fields one by one.
        /// </summary>
        private readonly SHistoryReportingFormat _ReportingFormat = ReportingFormat;
        private readonly CColumn? _CompensatingColumnSettings = CompensatingColumnSettings;
        private readonly CHistorySnapshotDateColumnSettings? _SnapshotDateColumnSettings = SnapshotDateColumnSettings;
        private readonly CHistoryRevisionDateColumnSettings? _RevisionDateColumnSettings = RevisionDateColumnSettings;

        public SHistoryReportingFormat ReportingFormat { get => _ReportingFormat; init => _ReportingFormat = value; }

        public CColumn? CompensatingColumnSettings { get => _CompensatingColumnSettings; init => _CompensatingColumnSettings = value; }

        public CHistorySnapshotDateColumnSettings? SnapshotDateColumnSettings { get => _SnapshotDateColumnSettings; init => _SnapshotDateColumnSettings = value; }

        public CHistoryRevisionDateColumnSettings? RevisionDateColumnSettings { get => _RevisionDateColumnSettings; init => _RevisionDateColumnSettings = value; }
    }
}
