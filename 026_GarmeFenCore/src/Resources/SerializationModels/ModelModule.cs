namespace GarmeFen.Core.Resources.SerializationModels;

/// <summary>
/// Options used to serialize model modules
/// </summary>
public record ModelModule
{
    /// <summary>
    /// Gets the description of this module
    /// </summary>
    public string Description { get; init; } = string.Empty;
    /// <summary>
    /// Gets a boolean value indicating whether to hide members of this module from users without module access
    /// </summary>
    public bool Hidden { get; init; }
    /// <summary>
    /// Gets a boolean value indicating whether the module must always be loaded (even for users without module access)
    /// </summary>
    public bool Required { get; init; }
}
