/*
 * A step that holds history settings, a history table id, reporting settings and per-column
 * tracking types, and that produces its own history schema.
 */
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;
using ObmeDor.Core.Relational;
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps
{
    public interface IHistoryStep : IStep
    {
        HistorySettings HistorySettings { get; }
        /// <summary>
        /// Unlike HistorySettings, the table id has a setter.
        /// </summary>
        HistoryTableId HistoryTableId { get; set; }
        IHistoryReportingSettings ReportingSettings { get; }
        /// <summary>
        /// Reporting settings are read as IHistoryReportingSettings but are set from a state
        /// object.
        /// </summary>
        void SetReportingSettings(IHistoryReportingSettingsState reportingSettings);
        /// <summary>
        /// Sets the tracking type of one column, given by its id.
        /// </summary>
        void UpdateColumnTrackingType(ColumnId id, ColumnTrackingType type);
        IPipelineTableSchema GetHistorySchema();
    }
}
