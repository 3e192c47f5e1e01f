using GarmeFen.Licensing.AccessPointProvider;

namespace GarmeFen.Licensing
{
    /// <summary>
    /// The portal's access point, set at start once the container is built, for code that is not
    /// injected.
    /// </summary>
    public static class GarmeFenAccessPoint
    {
        public static IAccessPoint Instance { get; set; }
    }

    /// <summary>
    /// The portal's licence validator, set at start once the container is built.
    /// </summary>
    public static class StaticLicenseValidator
    {
        public static ILicenseValidator Instance { get; set; }
    }
}
