using Pelvazo.Security;

namespace GarmeFen.Core.Resources.DataSources;

#nullable enable

/// <summary>
/// An interface having a cube controller push general AnalysisServices connection properties to a store as they are set
/// or loaded.
/// </summary>
public interface IAnalysisServicesConnectionDetailsStore
{
	/// <inheritdoc cref="IServerConnectionInfo.Server" />
	string Server { get; set; }

	/// <inheritdoc cref="IServerConnectionInfo.ConnectAsAccount" />
	AnalysisServicesLoginType ConnectAsAccount { get; set; }

	/// <summary>
	/// Has no setter, unlike the other members, so credentials cannot be pushed through this store.
	/// </summary>
	IImpersonationCredentials ImpersonationCredentials { get; }

	/// <inheritdoc cref="IServerConnectionInfo.RunQueryAsCurrentUser" />
	bool RunQueryAsCurrentUser { get; set; }

	/// <inheritdoc cref="IServerConnectionInfo.Timeout" />
	int Timeout { get; set; }

	/// <inheritdoc cref="IServerConnectionInfo.CacheQueryResults" />
	bool CacheQueryResults { get; set; }

	/// <inheritdoc cref="IServerConnectionInfo.DefaultCatalog" />
	string? DefaultCatalog { get; set; }

	/// <inheritdoc cref="IServerConnectionInfo.StorageEngine" />
	StorageEngine StorageEngine { get; set; }

	/// <summary>
	/// Has no counterpart on IServerConnectionInfo, so it is not inherited from there like the
	/// neighbouring properties.
	/// </summary>
	ServerEdition ServerEdition { get; set; }

	/// <inheritdoc cref="IServerConnectionInfo.ShowHiddenObjects" />
	bool ShowHiddenObjects { get; set; }
}
