#nullable enable

using System.Collections.Generic;
using Microsoft.Extensions.AI;

namespace Pelvazo.Web.Core.Copilot
{
    public interface ICopilotToolProvider
    {
        /// <summary>
        /// Every tool that is known, whether or not it is offered in a given request.
        /// </summary>
        IReadOnlyCollection<CopilotTool> AllTools { get; }
        /// <summary>
        /// Returns only the tools that are available to this request's context.
        /// </summary>
        AIFunction[] AIFunctionsForRequest(CopilotContext context);
        /// <summary>
        /// Returns null when the tool is not found or not available to the context.
        /// </summary>
        AIFunction? GetAIFunction(string toolName, CopilotContext context);
        /// <summary>
        /// must not be null, use the name of the function to fallback when no overriden text is available
        /// </summary>
        string GetDisplayName(FunctionCallContent toolCall, CopilotContext context);

        /// <summary>
        /// must not be null, use the `call.CallId` property if no invalidation keys are produced.
        /// </summary>
        string GetCacheInvalidationKey(FunctionCallContent toolCall, CopilotContext context);
        /// <summary>
        /// Decides whether this tool's results stay in the chat context.
        /// </summary>
        ToolRetentionPolicy ToolResultRetentionPolicy(string toolName);
        /// <summary>
        /// Null means the tool call does not need approval.
        /// </summary>
        string? GetApprovalRequestMessage(FunctionCallContent toolCall, CopilotContext context);
    }
}
