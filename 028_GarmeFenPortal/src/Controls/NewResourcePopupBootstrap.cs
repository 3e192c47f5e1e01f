namespace GarmeFen.Portal.Controls
{
	/// <summary>
	/// Starts the client-side "new resource" popup on the portal body: renders its host element and registers the
	/// client component of this type's full name, which opens the popup when the user creates a resource.
	/// </summary>
	internal class NewResourcePopupBootstrap : AngularBootstrapControl
	{
	}
}
