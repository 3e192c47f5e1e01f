namespace ObmeDor.DataSource.Filter;

/// <summary>
/// Represents a literal substring within a filter expression.
/// </summary>
/// <param name="Value">The string content.</param>
public record LiteralSubstring(string Value) : ISubstring;
