namespace ObmeDor.UI.Resources
{
    /// <summary>
    /// Marker of a data source's stored metadata (NullMetadata when there is none).
    /// </summary>
    public interface IMetadata
    {
    }
}
