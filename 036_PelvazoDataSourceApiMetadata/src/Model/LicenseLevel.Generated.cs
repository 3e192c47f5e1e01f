namespace Pelvazo.DataSource.Api.Metadata.Model
{
    /// <summary>
    /// Levels are declared in order from Free to Advanced.
    /// </summary>
    public enum LicenseLevel
    {
        Free,
        Standard,
        Advanced,
    }
}
