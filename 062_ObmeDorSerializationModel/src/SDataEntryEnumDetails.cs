/*
 * Immutable record pairing an enum type with its pipeline reference.
 */
namespace ObmeDor.SerializationModel
{
    /// <summary>
    /// Equality and hashing combine both positional members.
    /// </summary>
    public record SDataEntryEnumDetails(SPipelineReference EnumPipeline, SEnumType EnumType);

}
