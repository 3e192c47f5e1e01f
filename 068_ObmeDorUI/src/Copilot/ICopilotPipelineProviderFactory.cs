/*
 * Declares a factory that returns, for a ModelResource, a provider wrapped in IScoped.
 */
using GarmeFen.Core;

namespace ObmeDor.UI.Copilot;

public interface ICopilotPipelineProviderFactory
{
    IScoped<ICopilotPipelineProvider> Create(Resources.ModelResource model);
}
