using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Copilot;
using GarmeFen.Core.Resources.Serialization;
using GarmeFen.Core.Security;
using Microsoft.Extensions.AI;
using Pelvazo.Web.Core.Copilot;
using Pelvazo.Web.Core.Resources;
using ICopilotProvider = Pelvazo.Web.Core.Copilot.ICopilotProvider;

namespace GarmeFen.Portal.Copilot;

/// <summary>
/// What an agent may use for one turn: the mode's system prompts (with the request's context lines added to the
/// main one) and the tools the mode offers for the open view.
/// </summary>
public record AgentCapabilities(CopilotMode Mode, AgentSystemPrompts Prompts, IReadOnlyList<AIFunction> Tools);

public interface IAgentCapabilitiesGenerator
{
    /// <summary>
    /// Takes the prompts and tools of the copilot provider of <paramref name="mode"/> that is available for the
    /// context types and view; throws <see cref="UnsupportedCopilotModeException"/> when there is none.
    /// </summary>
    Task<AgentCapabilities> Create(User user, CopilotMode mode, IReadOnlyCollection<CopilotContextType> contextTypes,
        string[] contextPrompts, IViewState? viewState, Guid? contextResourceId, CancellationToken cancellationToken);
}

[SingleInstance(As = [typeof(IAgentCapabilitiesGenerator)])]
public class AgentCapabilitiesGenerator : IAgentCapabilitiesGenerator
{
    private readonly IEnumerable<ICopilotProvider> _providers;
    private readonly ICopilotToolProvider _copilotTools;

    public AgentCapabilitiesGenerator(IEnumerable<ICopilotProvider> providers, ICopilotToolProvider copilotTools)
    {
        _providers = providers;
        _copilotTools = copilotTools;
    }

    public Task<AgentCapabilities> Create(User user, CopilotMode mode, IReadOnlyCollection<CopilotContextType> contextTypes,
        string[] contextPrompts, IViewState? viewState, Guid? contextResourceId, CancellationToken cancellationToken)
    {
        var provider = _providers.FirstOrDefault(p => p.Mode == mode && p.IsAvailable(contextTypes, viewState))
                       ?? throw new UnsupportedCopilotModeException(mode);

        var prompts = provider.GetPrompts(user, viewState);
        string[] context = [.. contextPrompts.Where(p => !string.IsNullOrEmpty(p)),
                            .. contextResourceId is { } id ? [$"Context resource ID: {id}"] : Array.Empty<string>()];
        if (context.Length > 0)
        {
            prompts = prompts with { SystemPrompt = string.Join("\r\n\r\n", [prompts.SystemPrompt, .. context]) };
        }

        var copilotContext = new CopilotContext
        {
            User = user,
            Views = viewState is null ? [] : [viewState],
            AutoApproveTools = false,
        };
        var tools = provider.GetTools(viewState, contextTypes).SelectMany(source => Functions(source, copilotContext)).ToArray();

        return Task.FromResult(new AgentCapabilities(mode, prompts, tools));
    }

    /// <summary>
    /// A source's tools: its <see cref="CopilotTool"/>s (made by the tool provider, bound to the request's context)
    /// when it lists them, else its public methods marked <see cref="CopilotToolAttribute"/>.
    /// </summary>
    private IEnumerable<AIFunction> Functions(IToolSource source, CopilotContext context)
    {
        if (source is ICopilotToolSource copilotToolSource)
        {
            return copilotToolSource.Tools.Select(t => _copilotTools.GetAIFunction(t.ToolName, context)).Where(f => f != null)!;
        }

        return from method in source.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
               let attribute = method.GetCustomAttribute<CopilotToolAttribute>()
               where attribute != null
               select AIFunctionFactory.Create(method, source, new AIFunctionFactoryOptions
               {
                   Description = attribute.Description,
                   SerializerOptions = JsonSerializationOptions.ForCopilot,
               });
    }
}
