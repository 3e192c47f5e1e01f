namespace Pelvazo.DataSource.Api.Metadata.Model
{
    /// <summary>
    /// Marks the data source API assembly a connector package names as its custom UI dependency (the modeller's
    /// DataSourceApiPackages reads this assembly's name and version).
    /// </summary>
    public interface IMarker
    {
    }
}
