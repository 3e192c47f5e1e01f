/*
 * Holds a completion reply with a required Id and Choices; Usage is optional.
 */
namespace GarmeFen.Core.Copilot;

public record OpenAiChatCompletionResponse {
    public required string Id { get; init; }
    public required OpenAiChoice[] Choices { get; init; }
    public OpenAiUsage Usage { get; init; }
}
