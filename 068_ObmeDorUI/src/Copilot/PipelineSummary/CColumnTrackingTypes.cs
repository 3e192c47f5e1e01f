using GarmeFen.Core.Resources.Serialization.Attributes;
using ObmeDor.SerializationModel;

namespace ObmeDor.UI.Copilot.PipelineSummary;

/// <summary>
/// Settings for columns that are trackable.
/// </summary>
public record CColumnTrackingTypes
{
    /// <summary>
    /// The identifier of the updated column.
    /// </summary>
    public required string ColumnId { get; init; } = string.Empty;

    /// <summary>
    /// The transform options for this specific column in the history table.
    /// </summary>
    public required CColumnUpdateOptions Options { get; init; } = new();

    /// <summary>
    /// The tracking type, if type is 'none', you can leave this entirely out of the payload, it will be defaulted to 'none'.
    /// </summary>
    [SerializeDefaultValue]
    public SColumnTrackingType TrackingType { get; init; }
}
