using System.Security.Principal;

namespace Pelvazo.Security;

/// <summary>
/// Gives the identity the current code runs for (the request's user in the portal, the process account elsewhere).
/// </summary>
public interface ICurrentIdentityProvider
{
	bool HasIdentity { get; }

	/// <summary>
	/// Throws when there is no identity (see HasIdentity).
	/// </summary>
	IIdentity CurrentIdentity { get; }

	string MachineKey { get; }
}
