/*
 * Contract for turning a tool name into culture-specific display text.
 */
using System.Globalization;

namespace Pelvazo.Web.Core.Copilot;

public interface ICopilotToolDisplayNameProvider
{
    string GetDisplayName(string toolName, CopilotContext context, CultureInfo culture);
}
