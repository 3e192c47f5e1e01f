namespace Pelvazo.Web.Core.Copilot;

/// <summary>
/// A transcript of messages exchanged in a conversation between a user and an assistant bot,
/// loosely based on the Microsoft.Extensions.AI.ChatMessages.
/// </summary>
/// <param name="PriorTurns">
/// The prior turns in the conversation.
/// </param>
/// <param name="CurrentTurn">
/// The latest turn in the conversation.
/// </param>
public record Transcript(ConversationMessage[] PriorTurns, ConversationMessage[] CurrentTurn);
