namespace GarmeFen.Portal.Copilot;

/// <summary>
/// An image a copilot tool made: the reference id the model cites in its markdown reply, and the
/// PNG as base64.
/// </summary>
public record ImageToolResult(Guid ReferenceId, string Base64Png);
