/*
 * Supplies the current user identity and a machine key from the active web request, giving null or
 * an empty key when no request is available.
 */
using System.Security.Principal;

using GarmeFen.Core.Security;
using Pelvazo.Security;
using Pelvazo.Web.Core;

namespace GarmeFen.Portal;
public class PelvazoWebIdentityProvider(IRequestContext requestContext) : ICurrentIdentityProvider
{
	public bool HasIdentity => RequestIdentity != null;
	/// <summary>
	/// Throws rather than returning null, so callers that may run outside a request or without a
	/// user should check HasIdentity first.
	/// </summary>
	public IIdentity CurrentIdentity => RequestIdentity ?? throw new NoIdentityInRequestException();

	private IIdentity? RequestIdentity
	{
		get
		{
			if (!requestContext.IsAvailable)
				return null;
			return requestContext.Request.User?.Identity;
		}
	}

	public string MachineKey
	{
		get
		{
			// The client host address serves as the machine key.
			return requestContext.IsAvailable
				? requestContext.Request.UserHostAddress
				: String.Empty;
		}
	}
}

public class NoIdentityInRequestException() : CurrentIdentityNotFoundException("No user identity found in request");
