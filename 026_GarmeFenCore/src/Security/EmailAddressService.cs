namespace GarmeFen.Core.Security;

/// <summary>
/// The e-mail address service the security principals read their addresses through; the portal sets it from the container at start.
/// </summary>
public static class EmailAddressService
{
	public static IEmailAddressService Instance { get; set; }
}
