namespace GarmeFen.Licensing.LicenseProvider
{
    /// <summary>
    /// The portal's licence store, set at start once the container is built.
    /// </summary>
    public static class LicenseProviderService
    {
        public static ILicenseStore Store { get; set; }
    }
}
