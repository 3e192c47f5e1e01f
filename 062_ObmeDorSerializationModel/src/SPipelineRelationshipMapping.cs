/*
 * Pairs a foreign-key column with an optional primary-key column and an optional original source
 * mapping, under an id.
 */
namespace ObmeDor.SerializationModel;

public class SPipelineRelationshipMapping
{
    public Guid Id { get; set; }

    public SColumnReference ForeignKey { get; set; }

    public SColumnReference? PrimaryKey { get; set; }

    public SSourceColumnMapping? OriginalSourceMapping { get; set; }
}
