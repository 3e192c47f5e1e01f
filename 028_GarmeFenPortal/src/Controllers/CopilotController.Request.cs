using System;
using System.Collections.Generic;

using GarmeFen.Portal.Controllers.Copilot;

using Pelvazo.Attributes;
using Role=GarmeFen.Core.Copilot.Role;

namespace GarmeFen.Portal.Controllers;

/// <summary>
/// View model representing an agent response in the Copilot conversation
/// </summary>
[UsedInTypeScript]
public record AgentResponseViewModel
{
    /// <summary>
    /// The message content from the agent
    /// </summary>
    public MessageViewModel? Message
    {
        get;
        init;
    }

    /// <summary>
    /// Detailed API error information if the request failed due to an API error
    /// </summary>
    public ApiErrorResponseViewModel? ApiErrorDetails
    {
        get;
        set;
    }

    /// <summary>
    /// General error message if the request failed for reasons other than API errors
    /// </summary>
    public string? ErrorMessage
    {
        get;
        init;
    }
}

/// <summary>
/// View model representing a message in the Copilot conversation
/// </summary>
[UsedInTypeScript]
public record MessageViewModel
{
    /// <summary>
    /// Unique identifier for the message
    /// </summary>
    public required string Id
    {
        get;
        init;
    }

    /// <summary>
    /// The role of the message sender
    /// </summary>
    public required Role Role
    {
        get;
        init;
    }

    /// <summary>
    /// The content of the message
    /// </summary>
    public required IReadOnlyList<ContentViewModel> Content
    {
        // Record equality compares this list by reference, so two messages with equal items held
        // in different list instances are not equal.
        get;
        init;
    }

    /// <summary>
    /// The time when the message was received or created
    /// </summary>
    public required DateTime ReceivedTime
    {
        // No DateTimeKind is enforced here; whatever kind the builder sets travels with the value
        // to the browser.
        get;
        init;
    }

    /// <summary>
    /// Read-only list of steps taken to process the message
    /// </summary>
    public required IReadOnlyList<MessageStepViewModel> Steps
    {
        // Each step holds messages that may carry steps of their own, so this nesting can go
        // arbitrarily deep.
        get;
        init;
    }

    /// <summary>
    /// Token usage information for the message processing
    /// </summary>
    public TokenUsageViewModel? TokenUsage
    {
        get;
        init;
    }
}

/// <summary>
/// View model representing a step or sub-task taken to process a message
/// </summary>
[UsedInTypeScript]
public record MessageStepViewModel(string Title, IReadOnlyList<MessageViewModel> Messages);
