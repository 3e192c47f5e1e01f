using GarmeFen.Core.OAuthTokens;
using Pelvazo.Security;

namespace GarmeFen.Core.Resources.DataSources;

#nullable enable

/// <summary>
/// A more limited server connection that can be produced cheaply based on a data source resource, independent of a host resource.
/// </summary>
public interface ISimpleServerConnectionInfo
{
	/// <summary>
	/// Gets the server from the Server tag in the boot script.
	/// </summary>
	string? Server { get; }

	/// <summary>
	/// Gets the account SQL connects as or the ConnectAsWindowsAccountName from the boot script.
	/// </summary>
	AnalysisServicesLoginType ConnectAsAccount { get; }

	/// <summary>
	/// Gets the impersonation credentials used for the connection.
	/// </summary>
	IImpersonationCredentials ImpersonationCredentials { get; }

	/// <summary>
	/// Gets the timeout.
	/// </summary>
	int Timeout { get; }

	/// <summary>
	/// Gets the connection string.
	/// </summary>
	string? ConnectionString { get; }

	/// <summary>
	/// Connection tokens
	/// </summary>
	OAuthTokenId AccessTokenReference { get; }
}
