namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings
{
    /// <summary>
    /// How a history step is reported: as a slowly changing dimension, compensating or snapshotting
    /// (HistoryReportingSettingsExtensions.Match dispatches on the kind).
    /// </summary>
    public interface IHistoryReportingSettings
    {
    }

    /// <summary>
    /// The stored form of a history step's reporting settings (SCD, compensating or snapshotting).
    /// </summary>
    public interface IHistoryReportingSettingsState
    {
    }
}
