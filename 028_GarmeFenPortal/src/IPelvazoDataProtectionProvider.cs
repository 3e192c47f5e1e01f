namespace GarmeFen.Portal
{
    /// <summary>
    /// Protects and unprotects data for the portal's DataProtector (PelvazoDataProtector hands its calls to the
    /// registered instance).
    /// </summary>
    public interface IPelvazoDataProtectionProvider
    {
        byte[] ProviderProtect(byte[] userData);
        byte[] ProviderUnprotect(byte[] encryptedData);
    }
}
