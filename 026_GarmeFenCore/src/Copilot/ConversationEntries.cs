/*
 * Factory methods build a ConversationEntry for each MessageContentType. Each one sets the message
 * id, the creation time and the content type, plus only the fields that kind of entry uses. Tool
 * and approval entries carry CallId, so a response can be matched to its request. Approval entries
 * also share ApprovalRequestId.
 */
namespace GarmeFen.Core.Copilot;

public static class ConversationEntries
{
    /// <summary>
    /// In the in-memory repository, only an entry of this kind may open a new conversation.
    /// </summary>
    public static ConversationEntry Prompt(string messageId, DateTime created, string text) => new()
    {
        MessageId = messageId,
        Created = created,
        ContentType = MessageContentType.UserPrompt,
        Text = text,
    };

    public static ConversationEntry Text(string messageId, DateTime created, string text) => new()
    {
        MessageId = messageId,
        Created = created,
        ContentType = MessageContentType.Text,
        Text = text,
    };
    
    public static ConversationEntry Reasoning(string messageId, DateTime created, string text) => new()
    {
        MessageId = messageId,
        Created = created,
        ContentType = MessageContentType.Reasoning,
        Text = text,
    };

    /// <summary>
    /// ToolDisplayName may be null, while ToolName and CallId are always passed in.
    /// </summary>
    public static ConversationEntry ToolRequest(string messageId, DateTime created, string callId,
        string toolName, string? toolDisplayName) => new()
    {
        MessageId = messageId,
        Created = created,
        ContentType = MessageContentType.ToolRequest,
        CallId = callId,
        ToolName = toolName,
        ToolDisplayName = toolDisplayName,
    };
    
    /// <summary>
    /// error defaults to null, so callers pass it only when the tool call produced one. CallId
    /// links this entry back to its ToolRequest.
    /// </summary>
    public static ConversationEntry ToolResponse(string messageId, DateTime created, string callId, string? error = null) => new()
    {
        MessageId = messageId,
        Created = created,
        ContentType = MessageContentType.ToolResponse,
        CallId = callId,
        Error = error,
    };

    public static ConversationEntry ApprovalRequest(string messageId, DateTime created, string requestId, string callId,
        string toolName, string? toolDisplayName) => new()
    {
        MessageId = messageId,
        Created = created,
        ContentType = MessageContentType.ApprovalRequest,
        ApprovalRequestId = requestId,
        CallId = callId,
        ToolName = toolName,
        ToolDisplayName = toolDisplayName,
    };

    /// <summary>
    /// The reason is stored in Text and Error stays unset. The outcome itself is the Approved flag.
    /// </summary>
    public static ConversationEntry ApprovalResponse(string messageId, DateTime created, string requestId,
        string callId, string toolName, bool approved, string reason) => new()
    {
        MessageId = messageId,
        Created = created,
        ContentType = MessageContentType.ApprovalResponse,
        ApprovalRequestId = requestId,
        CallId = callId,
        ToolName = toolName,
        Approved = approved,
        Text = reason,
    };

    /// <summary>
    /// Error and UnexpectedError both put their message in Error and differ only in ContentType.
    /// Here the message must be passed.
    /// </summary>
    public static ConversationEntry Error(string messageId, DateTime created, string message) => new()
    {
        MessageId = messageId,
        Created = created,
        ContentType = MessageContentType.Error,
        Error = message,
    };

    /// <summary>
    /// message can be omitted, which leaves Error null.
    /// </summary>
    public static ConversationEntry UnexpectedError(string messageId, DateTime created, string message = null) => new()
    {
        MessageId = messageId,
        Created = created,
        ContentType = MessageContentType.UnexpectedError,
        Error = message,
    };
    
    /// <summary>
    /// This entry carries no text, error or call id, only its id, time and content type.
    /// </summary>
    public static ConversationEntry Cancellation(string messageId, DateTime created) => new()
    {
        MessageId = messageId,
        Created = created,
        ContentType = MessageContentType.Cancellation,
    };  
}
