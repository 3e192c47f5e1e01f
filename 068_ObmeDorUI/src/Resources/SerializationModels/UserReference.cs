namespace ObmeDor.UI.Resources.SerializationModels;

/// <summary>
/// A record to mirror the 'AuditedRecord' DS API object that tracks who was involved in making changes.
/// </summary>
public record UserReference
{
    /// <summary>
    /// The TypeGuid value
    /// </summary>
    public string Id { get; init; } = string.Empty;

    /// <summary>
    /// The user's readable email address.
    /// </summary>
    public string DisplayId { get; init; } = string.Empty;
}
