/*
 * Declares a positional step record holding only an input-schema column list and giving its base
 * the string "initial pass through".
 */
using ObmeDor.CubeModel;
using System.Collections.Generic;
using ObmeDor.UI.Controllers.Copilot.Tools.CopilotSerializedTypes;

namespace ObmeDor.UI.Controllers.Copilot.Tools.CopilotSerializedTypes
{
    public record CInitialPassThroughStep(List<CColumn> InputSchema) : CStepDefinition("initial pass through");
}
