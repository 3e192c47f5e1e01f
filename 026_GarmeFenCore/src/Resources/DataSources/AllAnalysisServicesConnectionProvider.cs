using System;
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;

namespace GarmeFen.Core.Resources.DataSources;

#nullable enable

/// <summary>
/// Every AnalysisServices connection an organization can use: the connections of all
/// <see cref="IAnalysisServicesConnectionProvider"/>s together (the OLAP data sources', the modeller's model servers').
/// No class held it; the copilot's cube tools, the resource connection manager and the connection dialogs take it.
/// </summary>
[InstancePerDependency(As = new[] { typeof(IAllAnalysisServicesConnectionProvider) })]
public class AllAnalysisServicesConnectionProvider : IAllAnalysisServicesConnectionProvider
{
	private readonly IEnumerable<IAnalysisServicesConnectionProvider> _providers;

	public AllAnalysisServicesConnectionProvider(IEnumerable<IAnalysisServicesConnectionProvider> providers)
	{
		_providers = providers;
	}

	public IEnumerable<AnalysisServicesConnectionIdentifier> GetAvailableConnectionIdentifiers(Guid organizationId)
		=> _providers.SelectMany(p => p.GetAvailableConnectionIdentifiers(organizationId));

	// The provider that owns the data source answers; the others give null or the null connection. None: null, which
	// is what the callers test for.
	public IServerConnectionInfo GetServerConnectionInfo(Guid dataSourceId)
		=> _providers.Select(p => p.GetServerConnectionInfo(dataSourceId)).FirstOrDefault(s => !ServerConnectionInfo.IsNull(s))!;

	public IEnumerable<IServerConnectionInfo> All(Guid organizationId)
		=> _providers.SelectMany(p => p.All(organizationId));
}
