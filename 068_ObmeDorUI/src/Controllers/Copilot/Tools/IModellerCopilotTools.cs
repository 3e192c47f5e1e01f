/*
 * Creates a set of copilot tools scoped to one Guid, returned as ScopedTools.
 */
#nullable enable
namespace ObmeDor.UI.Controllers.Copilot.Tools;

public interface IModellerCopilotTools
{
    ModellerCopilotTools.ScopedTools CreateScopedTools(Guid scope);
}
