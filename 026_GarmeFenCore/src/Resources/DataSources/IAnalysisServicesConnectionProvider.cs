using System;
using System.Collections.Generic;
using Pelvazo.Attributes;

namespace GarmeFen.Core.Resources.DataSources;

#nullable enable

/// <summary>
/// Provides Analysis Services connections.
/// </summary>
[RegisterAllImplementations]
public interface IAnalysisServicesConnectionProvider
{
	/// <summary>
	/// Gets connection identifiers for all AnalysisServices connections that can be used in the specified organization.
	/// </summary>
	/// <param name="organizationId">
	/// The organization to get connections for. If
	/// <see cref="Guid.Empty"/> is passed, will only return connections that
	/// are independent of any organization.
	/// </param>
	/// <returns>The matching AnalysisServices connections.</returns>
	IEnumerable<AnalysisServicesConnectionIdentifier> GetAvailableConnectionIdentifiers(Guid organizationId);

	/// <summary>
	/// Gets connection information for the cube with the specified resource identifier.
	/// </summary>
	/// <param name="resourceId">The resource identifier of the data source.</param>
	/// <returns>Connection information to the database.</returns>
	IServerConnectionInfo? GetServerConnectionInfo(Guid resourceId);

	/// <summary>
	/// Gets a stream of all connections to be used when filtering with LINQ.
	/// </summary>
	/// <param name="organizationId">The organization.</param>
	/// <returns>The matching AnalysisServices connections.</returns>
	IEnumerable<IServerConnectionInfo> All(Guid organizationId);
}
