namespace GarmeFen.Core.Security;

/// <summary>
/// Represents an application pool account that may be a built-in
/// AppPool identity, NetworkService, or another non-human service account.
/// </summary>
public interface IApplicationPoolUser
{
	/// <summary>
	/// Account name of the pool identity.
	/// </summary>
	string UserName { get; }

	bool IsNetworkServiceAccount { get; }
}
