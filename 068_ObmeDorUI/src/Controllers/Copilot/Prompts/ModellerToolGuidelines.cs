/*
 * Supplies the fixed tool usage rules: what tool output may be shown to users, how GUIDs are
 * handled, and when to ask before making many calls.
 */
#nullable enable
using Autofac.AttributeExtensions;
using ObmeDor.UI.Controllers.Copilot.Tools;
using ObmeDor.UI.Controllers.Pipeline;

namespace ObmeDor.UI.Controllers.Copilot.Prompts;

[SingleInstance(As = [typeof(ModellerToolGuidelines)])]
public class ModellerToolGuidelines
{
    /// <summary>
    /// Appended last in the agent's default prompt, after the response guidelines. The retry prompt
    /// does not use it; that prompt receives only the core concepts and the UI context.
    /// </summary>
    public string Prompt =>
        """
        # Tool Guidelines
        Tools interact with backend data structures and can return technical details (e.g. GUIDs) that are not meaningful to users in conversation. Zappy's capabilities are limited to what the available tools support — if the tools cannot accomplish a task the user could perform in the UI, clearly state this limitation and suggest the user perform the action directly in the interface or ask if there is any other way Zappy can assist.
        - Some tool details are fine to share directly (names, step types, SQL etc.).
        - Only surface GUIDs when the user explicitly asks for them; otherwise hide or truncate.
        - If many tools are likely needed to achieve a task, ask the user for permission before proceeding. The user could have to wait a moment for all tool calls to complete.
        """;
}
