using System;
using GarmeFen.Core.OAuthTokens;
using Pelvazo.Security;
namespace GarmeFen.Core.Resources.DataSources;

#nullable enable

/// <summary>
/// Checks on server connections that may be absent.
/// </summary>
public static class ServerConnectionInfo
{
	/// <summary>
	/// Stands for no server: invalid, with no server, catalog or access.
	/// </summary>
	public static readonly IServerConnectionInfo Null = new NullServerConnectionInfo();

	public static bool IsNull(IServerConnectionInfo? serverConnectionInfo) => serverConnectionInfo == null || serverConnectionInfo is NullServerConnectionInfo;

	public static bool IsNullOrInvalid(IServerConnectionInfo? serverConnectionInfo) => IsNull(serverConnectionInfo) || !serverConnectionInfo!.IsValid;

	/// <summary>
	/// Only servers of an engine that cubes are queried on (multidimensional or tabular Analysis
	/// Services) are offered.
	/// </summary>
	public static bool ShouldShowServerBasedOnStorageType(this IServerConnectionInfo serverConnectionInfo) =>
		serverConnectionInfo.StorageEngine is StorageEngine.Ssas or StorageEngine.Tabular;

	private sealed class NullServerConnectionInfo : IServerConnectionInfo
	{
		public string? Server => null;
		public AnalysisServicesLoginType ConnectAsAccount => default;
		public IImpersonationCredentials ImpersonationCredentials => null!;
		public int Timeout => 0;
		public string? ConnectionString => null;
		public OAuthTokenId AccessTokenReference => null!;
		public Guid Id => Guid.Empty;
		public bool RunQueryAsCurrentUser => false;
		public bool CacheQueryResults => false;
		public bool CurrentUserHasAccess => false;
		public bool ShowHiddenObjects => false;
		public GarmeFen.Core.Localization.LocalizableString? Caption => null;
		public string? Path => null;
		public string? ComparisonString => null;
		public StorageEngine StorageEngine => StorageEngine.None;
		public string? DefaultCatalog => null;
		public bool IsValid => false;
		public void EnsureValid() => throw new InvalidOperationException("No server connection is set.");
		public bool IsVirtual => false;
	}
}
