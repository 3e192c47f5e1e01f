namespace ObmeDor.DataSource;

/// <summary>
/// A column sent with an analytics request: its name and whether it is part of the table key.
/// </summary>
public record AnalyticsRequestColumn(string Name, bool IsKey);
