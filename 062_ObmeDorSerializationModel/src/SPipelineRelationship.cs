/*
 * Describes one pipeline relationship: an id, an optional localized name and description, an
 * active flag, how it was detected and its detection score, its column mappings, the referenced
 * pipeline, an optional cardinality and an optional history revision column.
 */
namespace ObmeDor.SerializationModel;

public class SPipelineRelationship
{
    public Guid Id { get; set; }

    public SLocalizableString? Name { get; set; }

    public SLocalizableString? Description { get; set; }

    public bool IsActive { get; set; }

    public SRelationshipOrigin DetectionOrigin { get; set; }

    /// <summary>
    /// Starts empty; each entry pairs a foreign-key column with an optional primary-key column.
    /// </summary>
    public IList<SPipelineRelationshipMapping> Mappings { get; set; } = new List<SPipelineRelationshipMapping>();

    public SPipelineReference? PrimaryKeyResourceId { get; set; }

    public double DetectionScore { get; set; }

    /// <summary>
    /// Nullable, so null marks an unset cardinality, which differs from OneToMany, the zero value.
    /// </summary>
    public SRelationshipCardinality? Cardinality { get; set; }

    public SColumnReference? HistoryRevisionInferenceColumn { get; set; }

    public bool IsAttributeRelationship { get; set; }
}
