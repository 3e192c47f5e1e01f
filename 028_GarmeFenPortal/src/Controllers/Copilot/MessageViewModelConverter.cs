using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using Pelvazo.Attributes;
using IMessage = GarmeFen.Core.Copilot.IMessage;

namespace GarmeFen.Portal.Controllers.Copilot;

/// <summary>
/// A titled group of conversation events; Events is required, while SystemPrompt may stay null.
/// </summary>
[UsedInTypeScript]
public class BranchedEventsViewModel
{
    public required string BranchTitle { get; init; }

    public required ConversationMessageEventViewModel[] Events { get; init; }

    public string? SystemPrompt { get; init; }
}

public static class MessageViewModelConverter
{
    public static MessageViewModel ToViewModel(IMessage message)
    {
        // Only assistant messages get a TokenUsage; user messages leave it null. Any other
        // IMessage implementation throws ArgumentOutOfRangeException.
        return message switch
               {
                       Core.Copilot.AssistantMessage assistantMessage =>

                               new MessageViewModel
                               {
                                       Role = Core.Copilot.Role.Assistant,
                                       Content = assistantMessage.Content.Select(ToViewModel).ToList(),
                                       TokenUsage = new TokenUsageViewModel
                                                    {
                                                            InputTokens = assistantMessage.TokenUsage.InputTokens,
                                                            OutputTokens = assistantMessage.TokenUsage.OutputTokens
                                                    }
                               },
                       Core.Copilot.UserMessage userMessage =>

                               new MessageViewModel
                               {
                                       Role = Core.Copilot.Role.User,
                                       Content = userMessage.Content.Select(ToViewModel).ToList()
                               },
                       _ => throw new ArgumentOutOfRangeException()
               };
    }

    /// <summary>
    /// Fills only the fields its content kind uses and leaves the rest null; for example, a text
    /// part sets just ContentType and Text.
    /// </summary>
    private static ContentViewModel ToViewModel(Core.Copilot.IContent content)
    {
        return content switch
               {
                       Core.Copilot.TextContent textAssistantContent =>

                               new ContentViewModel { ContentType = ContentType.Text, Text = textAssistantContent.Text },
                       Core.Copilot.ToolInvocationContent toolInvocationContent =>

                               new ContentViewModel
                               {
                                       ContentType = ContentType.ToolInvocation,
                                       Id = toolInvocationContent.Id,
                                       ToolName = toolInvocationContent.Name,
                                       ToolArguments = JsonSerializer.Serialize(toolInvocationContent.Args)
                               },
                       Core.Copilot.ToolResultContent toolResultContent =>

                               new ContentViewModel
                               {
                                       ContentType = ContentType.ToolResult,
                                       ToolResponse = toolResultContent.Content,
                                       Id = toolResultContent.Id,
                                       ToolCallFailed = toolResultContent.IsError
                               },
                       _ => throw new ArgumentOutOfRangeException()
               };
    }


    /// <summary>
    /// Every role except User is rebuilt as an assistant message, so TokenUsage must be set for
    /// those. Each part must also cast to IUserContent or IAssistantContent to match the role, or
    /// the cast throws.
    /// </summary>
    public static IMessage ToDomain(MessageViewModel viewModel)
    {
        return viewModel.Role switch
               {
                       Core.Copilot.Role.User =>
                               new Core.Copilot.UserMessage(viewModel.Content.Select(model => (Core.Copilot.IUserContent)ToDomain(model)).ToList()),
                       _ =>
                               new Core.Copilot.AssistantMessage(viewModel.Content.Select(model => (Core.Copilot.IAssistantContent)ToDomain(model)).ToList(), new Core.Copilot.TokenUsage(viewModel.TokenUsage.InputTokens, viewModel.TokenUsage.OutputTokens))
               };
    }

    /// <summary>
    /// Each case matches only when its content type's required fields are non-null. A
    /// ToolInvocation without ToolArguments, for example, falls through to the ArgumentException
    /// that names the content type.
    /// </summary>
    private static Core.Copilot.IContent ToDomain(ContentViewModel viewModel)
    {
        return viewModel switch
        {
                { ContentType: ContentType.Text, Text: not null } => new Core.Copilot.TextContent { Text = viewModel.Text },
                {
                        ContentType: ContentType.ToolInvocation, Id: not null, ToolName: not null,
                        ToolArguments: not null
                } =>
                        new Core.Copilot.ToolInvocationContent
                        {
                                Id = viewModel.Id!,
                                Name = viewModel.ToolName!,
                                Args = JsonSerializer.Deserialize<Dictionary<string, object>>(viewModel.ToolArguments!)
                        },
                { ContentType: ContentType.ToolResult, ToolResponse: not null, Id: not null } =>
                        new Core.Copilot.ToolResultContent
                        {
                                Content = viewModel.ToolResponse,
                                Id = viewModel.Id,
                                IsError = viewModel.ToolCallFailed
                        },
                _ => throw new ArgumentException($"Invalid {nameof(ContentViewModel)}: {viewModel.ContentType}")
        };
    }
}
