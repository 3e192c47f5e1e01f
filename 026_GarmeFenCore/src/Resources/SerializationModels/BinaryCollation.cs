namespace GarmeFen.Core.Resources.SerializationModels;

/// <summary>
/// Variants used to serialize binary collated model members that do not allow for partial overrides
/// </summary>
public record BinaryCollation : ModelCollationOptions
{
}
