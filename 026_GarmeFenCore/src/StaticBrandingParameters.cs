namespace GarmeFen.Core
{
    /// <summary>
    /// The branding parameters for code the container doesn't build (theme building, cell set compatibility); the
    /// portal sets the container's instance at start.
    /// </summary>
    public static class StaticBrandingParameters
    {
        public static IBrandingParameters Instance { get; set; }
    }
}
