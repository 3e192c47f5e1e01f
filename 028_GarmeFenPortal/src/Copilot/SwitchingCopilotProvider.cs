/*
 * Routes prompt and tool requests to the injected provider whose Mode matches the requested mode,
 * passing the other arguments through unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Copilot;
using GarmeFen.Core.Security;

namespace GarmeFen.Portal.Copilot;

[SingleInstance(As = [typeof(ISwitchingCopilotProvider)])]
public class SwitchingCopilotProvider : ISwitchingCopilotProvider
{
	private readonly IEnumerable<ICopilotProvider> _copilotProviders;

	public SwitchingCopilotProvider(IEnumerable<ICopilotProvider> copilotProviders)
	{
		_copilotProviders = copilotProviders;
	}

	public AgentSystemPrompts GetPrompts(User user, CopilotMode mode, Guid? activeResource)
	{
		var matchingProvider = GetMatchingProvider( mode );
		return matchingProvider.GetPrompts(user, activeResource);
	}

	public IToolSource[] GetTools(CopilotMode mode, Guid? resourceId)
	{
		var matchingProvider = GetMatchingProvider( mode );
		return matchingProvider.GetTools(resourceId);
	}

	private ICopilotProvider GetMatchingProvider(CopilotMode mode)
	{
		// The provider list is scanned on every call. With duplicate modes, the first in
		// enumeration order wins. An unmatched mode throws InvalidOperationException instead of
		// returning null.
		return _copilotProviders.FirstOrDefault( p => p.Mode == mode ) ??
		       throw new InvalidOperationException( $"No Copilot tools found for mode {mode}" );
	}
}
