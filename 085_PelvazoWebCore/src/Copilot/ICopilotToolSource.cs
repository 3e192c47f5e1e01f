/*
 * Extends the core tool source with an array of Copilot tools.
 */
using Pelvazo.Attributes;

namespace Pelvazo.Web.Core.Copilot
{
    [RegisterAllImplementations]
    public interface ICopilotToolSource : GarmeFen.Core.Copilot.IToolSource
    {
        CopilotTool[] Tools { get; }
    }
}
