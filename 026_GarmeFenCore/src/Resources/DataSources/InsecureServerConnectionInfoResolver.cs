using System;
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;

namespace GarmeFen.Core.Resources.DataSources;

#nullable enable

/// <summary>
/// Resolves a model server's connection information through every <see cref="IInsecureServerConnectionInfoProvider"/>
/// (the OLAP data sources', the modeller's model servers'): the first valid answer, as 030's CubeConnectionConverter
/// reads them; null when none knows the id. No class held it; the copilot's cube tools take it.
/// </summary>
[SingleInstance(As = new[] { typeof(IInsecureServerConnectionInfoResolver) })]
public class InsecureServerConnectionInfoResolver : IInsecureServerConnectionInfoResolver
{
	private readonly IEnumerable<IInsecureServerConnectionInfoProvider> _providers;

	public InsecureServerConnectionInfoResolver(IEnumerable<IInsecureServerConnectionInfoProvider> providers)
	{
		_providers = providers;
	}

	public IServerConnectionInfo GetServerConnectionInfo(Guid dataSourceId)
		=> _providers.Select(p => p.GetServerConnectionInfo(dataSourceId)).FirstOrDefault(s => !ServerConnectionInfo.IsNullOrInvalid(s))!;
}
