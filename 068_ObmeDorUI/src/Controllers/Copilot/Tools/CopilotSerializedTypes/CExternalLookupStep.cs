/*
 * Declares a step record with no data of its own, giving its base the fixed string "external
 * lookup".
 */
using ObmeDor.UI.Controllers.Copilot.Tools.CopilotSerializedTypes;

namespace ObmeDor.UI.Controllers.Copilot.Tools.CopilotSerializedTypes;

public record CExternalLookupStep : CStepDefinition
{
    public CExternalLookupStep() : base("external lookup")
    {
    }
}
