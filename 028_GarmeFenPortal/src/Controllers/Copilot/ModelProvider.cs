/*
 * Names four model providers; the attributes tie the enum to TypeScript and to CopilotText.
 */
using Pelvazo.Attributes;
using Pelvazo.Localization;

namespace GarmeFen.Portal.Controllers.Copilot;

[TypeScriptEnum, LocalizableEnum(typeof(CopilotText))]
public enum ModelProvider
{
    OpenAi,
    Anthropic,
    Gemini,
    Generic,
}
