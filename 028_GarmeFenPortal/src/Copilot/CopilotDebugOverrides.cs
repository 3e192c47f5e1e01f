/*
 * Holds process-wide, settable override strings for the copilot's model, reasoning effort and
 * system prompt. ReasoningEffort parses the effort string on every read.
 */
using System;

using Autofac.AttributeExtensions;

using Microsoft.Extensions.AI;

namespace GarmeFen.Portal.Copilot;

[SingleInstance]
public class CopilotDebugOverrides {

    public string? ModelOverride { get; set; }

    public string? ReasoningEffortOverride { get; set; }

    public string? SystemPromptOverride { get; set; }

    /// <summary>
    /// Matches low, medium or high ignoring case. Null, empty or any other text gives null, not an
    /// error: "HIGH" gives High, while "max" gives null.
    /// </summary>
    public ReasoningEffort? ReasoningEffort {
        get {
            var value = ReasoningEffortOverride;
            if (string.IsNullOrEmpty(value)) {
                return null;
            }
            if (value!.Equals("low", StringComparison.OrdinalIgnoreCase)) {
                return Microsoft.Extensions.AI.ReasoningEffort.Low;
            }
            if (value.Equals("medium", StringComparison.OrdinalIgnoreCase)) {
                return Microsoft.Extensions.AI.ReasoningEffort.Medium;
            }
            if (value.Equals("high", StringComparison.OrdinalIgnoreCase)) {
                return Microsoft.Extensions.AI.ReasoningEffort.High;
            }
            return null;
        }
    }
}
