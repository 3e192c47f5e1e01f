using System;
using System.Collections.Generic;

namespace GarmeFen.Core.Resources.DataSources;

#nullable enable

/// <summary>
/// Returns information about all the AnalysisServices connections that are
/// valid for a particular organization.
/// </summary>
public interface IAllAnalysisServicesConnectionProvider
{
	/// <summary>
	/// Gets connection identifiers for all AnalysisServices connections that
	/// are valid for the specified organization.
	/// </summary>
	/// <param name="organizationId">
	/// The organization to get connections for. If
	/// <see cref="Guid.Empty"/> is passed, will only return connections that
	/// are independent of any organization.
	/// </param>
	/// <returns>The matching AnalysisServices connections.</returns>
	IEnumerable<AnalysisServicesConnectionIdentifier> GetAvailableConnectionIdentifiers(Guid organizationId);

	/// <summary>
	/// Gets the AnalysisServices connection information for the specified
	/// data source. Note that this connection information may or may not be
	/// valid (or even exist).
	/// </summary>
	/// <param name="dataSourceId">The data source identifier.</param>
	/// <returns>The AnalysisServices connection information.</returns>
	IServerConnectionInfo GetServerConnectionInfo(Guid dataSourceId);

	/// <summary>
	/// Gets a stream of all connections to be used when filtering with
	/// LINQ.
	/// </summary>
	/// <param name="organizationId">
	/// The organization.
	/// </param>
	/// <returns>The matching AnalysisServices connections.</returns>
	IEnumerable<IServerConnectionInfo> All(Guid organizationId);
}
