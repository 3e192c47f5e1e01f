using System;
using GarmeFen.Core.Localization;

namespace GarmeFen.Core.Resources.DataSources;

#nullable enable

/// <summary>
/// Connection information to Analysis Services.
/// </summary>
public interface IServerConnectionInfo : ISimpleServerConnectionInfo
{
	/// <summary>
	/// The resource id of the data source.
	/// </summary>
	Guid Id { get; }

	/// <summary>
	/// If this is true, the connection will use a EffectiveIdentity to impersonate the current user.
	/// </summary>
	bool RunQueryAsCurrentUser { get; }

	/// <summary>
	/// If this is true, cube query results can be retrieved from and stored in the cache.
	/// </summary>
	bool CacheQueryResults { get; }

	/// <summary>
	/// Determines if the current user has permission to access this cube connection.
	/// </summary>
	bool CurrentUserHasAccess { get; }

	/// <summary>
	/// This flag controls whether the cube should return hidden members and properties.
	/// </summary>
	bool ShowHiddenObjects { get; }

	/// <summary>
	/// Gets the caption of cube.
	/// </summary>
	LocalizableString? Caption { get; }

	/// <summary>
	/// Gets the path to the host resource.
	/// </summary>
	string? Path { get; }

	/// <summary>
	/// The connection details in a single string
	/// Useful for hit tracking
	/// </summary>
	string? ComparisonString { get; }

	/// <summary>
	/// Decides which query engine the connection targets; None means no engine is set.
	/// </summary>
	StorageEngine StorageEngine { get; }

	/// <summary>
	/// Gets the default catalog.
	/// </summary>
	string? DefaultCatalog { get; }

	/// <summary>
	/// Returns true when the instance is valid; otherwise, returns false.
	/// </summary>
	bool IsValid { get; }

	/// <summary>
	/// Throw if the instance is invalid.
	/// </summary>
	void EnsureValid();

	/// <summary>
	/// Gets if the connection is backed by a virtual data source.
	/// </summary>
	/// <remarks>
	/// A virtual data source will not actually have a data source resource, but will be synthesized based on available information as needed.
	/// </remarks>
	bool IsVirtual { get; }
}
