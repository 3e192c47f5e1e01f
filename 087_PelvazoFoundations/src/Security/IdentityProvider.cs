namespace Pelvazo.Security;

/// <summary>
/// The identity provider the static security members read; the portal sets its request-based provider at start,
/// until then the process's Windows identity is used.
/// </summary>
public static class IdentityProvider
{
	public static ICurrentIdentityProvider Current { get; set; } = new WindowsIdentityProvider();
}
