using Pelvazo.Attributes;

namespace Pelvazo.Web.Core.Copilot
{
    /// <summary>
    /// What the page a conversation starts from offers the assistant (the client sends these; Client/CopilotContextType.js
    /// is its client copy): a cell set, a resource, the modeller, or every copilot-enabled resource.
    /// </summary>
    [TypeScriptEnum("Pelvazo")]
    public enum CopilotContextType
    {
        CellSet,
        Resource,
        Modeller,
        CopilotAllEnabledResources
    }
}
