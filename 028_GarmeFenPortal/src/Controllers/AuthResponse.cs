/*
 * Lists authentication outcomes with explicit values 0 to 4, so their numbers stay fixed even if
 * the members are reordered.
 */
namespace GarmeFen.Portal.Controllers;

public enum AuthResponse
{
	SSOToken = 0,
	Support = 1,
	Demo = 2,
	RequestPopupAuth = 3,
	AuthFailed = 4,
}
