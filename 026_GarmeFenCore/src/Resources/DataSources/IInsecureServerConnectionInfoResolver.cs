using System;

namespace GarmeFen.Core.Resources.DataSources;

#nullable enable

/// <summary>
/// Resolves the insecure server connection information associated to data sources.
/// </summary>
public interface IInsecureServerConnectionInfoResolver
{
	/// <summary>
	/// Gets connection information for the AnalysisServices server with the specified data source identifier.
	/// </summary>
	/// <param name="dataSourceId">The data source identifier of the AnalysisServices server.</param>
	/// <returns>Connection information to a cube.</returns>
	IServerConnectionInfo GetServerConnectionInfo(Guid dataSourceId);
}
