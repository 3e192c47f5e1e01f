/*
 * Describes one chat message for the TypeScript client: its role, its content parts and token
 * counts that only assistant messages fill.
 */
using GarmeFen.Core.Copilot;
using Pelvazo.Attributes;

namespace GarmeFen.Portal.Controllers.Copilot;

[UsedInTypeScript]
public record MessageViewModel
{
    public Role Role { get; init; }

    public required List<ContentViewModel> Content { get; init; }

    public TokenUsageViewModel? TokenUsage { get; init; }
}
