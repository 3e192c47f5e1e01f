namespace GarmeFen.Portal.Controls
{
	/// <summary>
	/// Starts the client-side licence check on the portal body: renders its host element and registers the client
	/// component of this type's full name, which shows the licence state to the user.
	/// </summary>
	internal class LicenseCheckBootstrap : AngularBootstrapControl
	{
	}
}
