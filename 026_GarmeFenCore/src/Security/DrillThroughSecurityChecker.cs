using GarmeFen.Core.Resources;

namespace GarmeFen.Core.Security;

/// <summary>
/// A drill through opens its target for the current user, so the user may drill through to a
/// resource they may open. Without a current user nothing may be drilled to.
/// </summary>
public class DrillThroughSecurityChecker : IDrillThroughSecurityChecker
{
	private readonly ISecurityService _securityService;
	private readonly IUserProvider _userProvider;

	public DrillThroughSecurityChecker(ISecurityService securityService, IUserProvider userProvider)
	{
		_securityService = securityService;
		_userProvider = userProvider;
	}

	public bool CanDrillThrough(ResourceProperties resourceProperties) =>
		_userProvider.UserAvailable && _securityService.CanOpen(resourceProperties, _userProvider.User);
}
