using System;
using Pelvazo.Attributes;

namespace GarmeFen.Core.Resources.DataSources;

/// <summary>
/// Provides Analysis Services connections without access checks.
/// </summary>
[RegisterAllImplementations]
public interface IInsecureServerConnectionInfoProvider
{
	/// <summary>
	/// Gets connection information for the AnalysisServices server with the specified resource identifier.
	/// </summary>
	/// <param name="resourceId">The resource identifier of the AnalysisServices server.</param>
	/// <returns>Connection information to a remote cube.</returns>
	IServerConnectionInfo GetServerConnectionInfo(Guid resourceId);
}
