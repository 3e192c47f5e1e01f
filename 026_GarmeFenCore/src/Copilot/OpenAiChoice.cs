/*
 * One entry of a reply's Choices: a required Message and its FinishReason.
 */
namespace GarmeFen.Core.Copilot;

public record OpenAiChoice {
    public required OpenAiMessage Message { get; init; }
    public required string FinishReason { get; init; }
}
