/*
 * Declares a step record with no data of its own, giving its base the fixed string
 * "classification".
 */
using ObmeDor.UI.Controllers.Copilot.Tools.CopilotSerializedTypes;

namespace ObmeDor.UI.Controllers.Copilot.Tools.CopilotSerializedTypes;

public record CClassificationStep : CStepDefinition
{
    public CClassificationStep() : base("classification")
    {
    }
}
