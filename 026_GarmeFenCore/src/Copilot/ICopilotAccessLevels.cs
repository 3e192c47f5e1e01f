namespace GarmeFen.Core.Copilot;

/// <summary>
/// What the current user may do through the assistant: use it at all, let it read data, let it change designs, and
/// whether the user has full access.
/// </summary>
public interface ICopilotAccessLevels
{
    bool CanUseCopilot { get; }
    bool CanAccessData { get; }
    bool CanDesign { get; }
    bool HasFullAccess { get; }
}
