namespace ObmeDor.UI.Copilot.PipelineSummary;

/// <summary>
/// Setting for history columns.
/// </summary>
public record CHistorySettings
{
    /// <summary>
    /// The settings for the revision column.
    /// </summary>
    public required CHistoryReportingColumn RevisionColumnSettings { get; init; }

    /// <summary>
    /// The settings for the revision start column.
    /// </summary>
    public required CHistoryReportingColumn RevisionStartColumnSettings { get; init; }

    /// <summary>
    /// The settings for the revision end column.
    /// </summary>
    public required CHistoryReportingColumn RevisionEndColumnSettings { get; init; }

    /// <summary>
    /// The settings for the is current column.
    /// </summary>
    public required CHistoryReportingColumn IsCurrentColumnSettings { get; init; }

    /// <summary>
    /// The settings for the duration column.
    /// </summary>
    public required CHistoryReportingColumn DurationColumnSettings { get; init; }

    /// <summary>
    /// The trackable columns.
    /// </summary>
    public required CColumnTrackingTypes[] ColumnTrackingTypes { get; init; } = [];
}
