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

        // Not produced by this version's metadata (DataSourceMetadataBuilder maps only the three levels above); the
        // modeller's licence counts name them, so a package is never taken as unknown or unlicensed.
        Unknown,
        Unlicensed,
    }
}
