using System.Collections.Generic;
using GarmeFen.Core.Copilot;
using GarmeFen.Core.Security;
using GarmeFen.Core.Settings;
using Pelvazo.Web.Core.Resources;

namespace Pelvazo.Web.Core.Copilot
{
    /// <summary>
    /// One assistant mode (reporting, chat, modeller, Teams...): its default model configuration, whether it is offered for
    /// the page's context types and open view, and the prompts and tools it gives for that view. The newer form of
    /// GarmeFen.Core.Copilot.ICopilotProvider (which takes a resource id instead of a view state).
    /// </summary>
    public interface ICopilotProvider
    {
        CopilotMode Mode { get; }

        CopilotConfiguration Default { get; }

        /// <summary>
        /// Text describing when this mode fits a question (empty for modes never chosen automatically).
        /// </summary>
        string AutoModeDescription { get; }

        bool IsAvailable(IReadOnlyCollection<CopilotContextType> contextTypes, IViewState? activeViewState);

        AgentSystemPrompts GetPrompts(User user, IViewState? activeViewState);

        IToolSource[] GetTools(IViewState? activeViewState, IReadOnlyCollection<CopilotContextType> contextTypes);
    }
}
