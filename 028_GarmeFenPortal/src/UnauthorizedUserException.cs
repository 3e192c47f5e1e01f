/*
 * Reports an unauthorized user as an HTTP 403 error carrying a localized page message.
 */
using System.Web;

using GarmeFen.Portal.Pages;

namespace GarmeFen.Portal;

public class UnauthorizedUserException : HttpException
{
	public UnauthorizedUserException()
		: base(403, PageText.Message_UnauthorizedUser)
	{
	}
}
