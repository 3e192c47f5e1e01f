/*
 * Resolves a resource identifier in a copilot context either to a typed Resource or to a name for
 * a given tool.
 */
using GarmeFen.Core.Resources;
using Pelvazo.Web.Core.Copilot;

namespace GarmeFen.Portal.Copilot
{
    public interface ICopilotResourceResolver
    {
        T Resolve<T>(CopilotContext context, ResourceIdentifier identifier) where T : Resource;
        string ResolveName(CopilotContext context, ResourceIdentifier identifier, string toolName);
    }
}
