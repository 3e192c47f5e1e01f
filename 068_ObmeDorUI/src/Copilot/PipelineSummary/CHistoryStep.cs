namespace ObmeDor.UI.Copilot.PipelineSummary;

/// <summary>
/// Configure the history settings of a table.
/// </summary>
public record CHistoryStep : CStepWithTransforms
{
    /// <summary>
    /// The settings of the history settings.
    /// </summary>
    public required CHistorySettings HistorySettings { get; init; }


    /// <summary>
    /// The settings of reporting columns.
    /// </summary>
    public required CHistoryReportingSettings HistoryReportingSettings { get; init; } = new();
}
