/*
 * Exception thrown when a popup token fails its HMAC-based validation.
 */
using System;

namespace GarmeFen.Portal.Owin.Authentication;

internal class InvalidTeamsAppToken : Exception
{
	public InvalidTeamsAppToken() : base("Teams popup token was invalid")
	{

	}
}
