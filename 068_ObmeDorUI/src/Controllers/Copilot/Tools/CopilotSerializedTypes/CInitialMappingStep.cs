/*
 * Declares a positional step record holding two column lists, mappings and input schema, and
 * giving its base the string "initial mapping".
 */
using ObmeDor.CubeModel;
using System.Collections.Generic;
using ObmeDor.UI.Controllers.Copilot.Tools.CopilotSerializedTypes;

namespace ObmeDor.UI.Controllers.Copilot.Tools.CopilotSerializedTypes
{
    public record CInitialMappingStep(List<CColumn> Mappings, List<CColumn> InputSchema) : CStepDefinition("initial mapping");
}
