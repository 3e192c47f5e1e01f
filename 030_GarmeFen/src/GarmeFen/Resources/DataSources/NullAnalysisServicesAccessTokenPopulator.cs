/*
 * Implements the access-token populator as a no-op: neither overload changes the server or
 * connection, but both throw when the connection info carries an access token reference, since
 * nothing here can supply that token.
 */
using System;
using JetBrains.Annotations;
using Microsoft.AnalysisServices.AdomdClient;
using Microsoft.AnalysisServices.Core;
using GarmeFen.Core.Resources.DataSources;

namespace GarmeFen.Resources.DataSources;

[UsedImplicitly]
public class NullAnalysisServicesAccessTokenPopulator
	: IAnalysisServicesAccessTokenPopulator
{
	#region Implementation of IAnalysisServicesAccessTokenPopulator

	public void WithAccessTokenAuth(
		Server server,
		ISimpleServerConnectionInfo connectionInfo)
	{
		if (connectionInfo.AccessTokenReference != null) {
			throw new Exception("Access token populator not registered");
		}
	}

	public void WithAccessTokenAuth(
		AdomdConnection server,
		ISimpleServerConnectionInfo connectionInfo)
	{
		// Same check as the Server overload, applied to ADOMD query connections.
		if (connectionInfo.AccessTokenReference != null) {
			throw new Exception("Access token populator not registered");
		}
	}

	#endregion
}
