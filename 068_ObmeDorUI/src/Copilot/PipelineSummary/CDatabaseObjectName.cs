namespace ObmeDor.UI.Copilot.PipelineSummary;

/// <summary>
/// A display name and, when it differs from the display name, the database name.
/// </summary>
public record CDatabaseObjectName
{
    public string? Display { get; init; }
    public string? Database { get; init; }
}
