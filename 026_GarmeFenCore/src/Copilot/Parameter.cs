namespace GarmeFen.Core.Copilot;

/// <summary>
/// One input of a tool in an <see cref="InputSchema"/>: its JSON type and what it means.
/// </summary>
public record Parameter(string Type, string Description);
