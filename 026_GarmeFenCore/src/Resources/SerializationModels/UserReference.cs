/*
 * User identity pair whose ID and display ID default to empty strings.
 */
namespace GarmeFen.Core.Resources.SerializationModels;

public record UserReference
{
    public string Id { get; init; } = string.Empty;
    public string DisplayId { get; init; } = string.Empty;
}
