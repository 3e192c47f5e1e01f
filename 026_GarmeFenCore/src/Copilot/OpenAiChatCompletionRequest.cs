/*
 * Describes a chat completion request: Model and Messages must be set in the initializer, and the
 * other settings are optional.
 */
namespace GarmeFen.Core.Copilot;

public record OpenAiChatCompletionRequest {
    public required string Model { get; init; }
    public required OpenAiMessage[] Messages { get; init; }
    public OpenAiTool[] Tools { get; init; }
    /// <summary>
    /// This is the only setting with an initial value, so it stays "auto" unless a caller overrides
    /// it.
    /// </summary>
    public string ToolChoice { get; init; } = "auto";
    public bool ParallelToolCalls { get; init; }
    public int? MaxCompletionTokens { get; init; }
    public string ReasoningEffort { get; init; }
    public double? Temperature { get; init; }
}
