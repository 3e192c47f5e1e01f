#nullable enable
using GarmeFen.Core;
using GarmeFen.Resources;

namespace GarmeFen.Portal.Copilot
{
    /// <summary>
    /// Looks up the localized action text for an assistant tool.
    /// </summary>
    public static class CopilotToolTextProvider
    {
        public static string? GetToolActionText(string toolName)
        {
            var key = "ToolActionText_" + toolName;
            // Returns null when no resource with this key exists, falling back through parent
            // cultures to the neutral resources first.
            return CopilotText.ResourceManager.GetString(key, GarmeFen.Core.Cultures.CurrentCultures.Content);
        }
    }
}
