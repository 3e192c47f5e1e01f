namespace ObmeDor.UI.DataSourceMetadata;

/// <summary>
/// A simple abstraction for an object that can resolve a resource name to a textual resource.
/// </summary>
public interface ITranslationResourceReader
{
    /// <summary>
    /// Checks if the resource exists.
    /// </summary>
    /// <param name="resource">The name of the resource.</param>
    /// <returns>true if the resource exists; false otherwise.</returns>
    bool Exists (string resource);

    /// <summary>
    /// Reads the resource content.
    /// </summary>
    /// <param name="resource">The name of the resource.</param>
    /// <returns>The content of the resource.</returns>
    string Read (string resource);
}
