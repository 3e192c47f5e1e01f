/*
 * Kinds of conversation message content, including tool requests, responses and reasoning.
 */
namespace Pelvazo.Web.Core.Copilot
{
    public enum ContentType
    {
        Text,
        ToolRequest,
        ToolResponse,
        Reasoning
    }
}
