/*
 * Serialized definition of one pipeline, covering its identity and description, its
 * materialization and load options, its steps, four kinds of relationship, analytics, indexes and
 * error handling. Every reference-typed member without a question mark starts as a new object or
 * empty list. A freshly constructed instance therefore has only Description, Loader, Schema and
 * EnumConfiguration set to null.
 */
namespace ObmeDor.SerializationModel;

public class SPipeline
{
    public Guid Id { get; set; }

    public SPipelineName Name { get; set; } = new SPipelineName();

    public SLocalizableString? Description { get; set; }

    public bool ForReporting { get; set; }

    public SPipelineMaterializationMode MaterializationMode { get; set; }

    public SColumnTranslations ColumnTranslations { get; set; } = new SColumnTranslations();

    public bool SynchronizeDeletes { get; set; }

    public bool EnforceUniqueness { get; set; }

    public SLoader? Loader { get; set; }

    public SPipelineTableSchema? Schema { get; set; }

    public SPipelineAnalytics Analytics { get; set; } = new SPipelineAnalytics();

    public IList<SPipelineRelationship> Relationships { get; set; } = new List<SPipelineRelationship>();

    public IList<SFlexibleRelationship> FlexibleRelationships { get; set; } = new List<SFlexibleRelationship>();

    public IList<SManyToManyRelationship> ManyToManyRelationships { get; set; } = new List<SManyToManyRelationship>();

    public IList<SReferenceRelationship> ReferenceRelationships { get; set; } = new List<SReferenceRelationship>();

    public bool PerformWarehouseIncrementalLoad { get; set; }

    /// <summary>
    /// Each entry is an SStep subclass, and SStepExtensions.Match picks a handler for it from its
    /// runtime type.
    /// </summary>
    public IList<SStep> Steps { get; set; } = new List<SStep>();

    public IList<SColumnReference> AdditionalWarehouseKeys { get; set; } = new List<SColumnReference>();

    public SPipelineErrorConfiguration ErrorConfiguration { get; set; } = new SPipelineErrorConfiguration();

    public IList<SProcessScriptReference> ProcessScriptDependencies { get; set; } = new List<SProcessScriptReference>();

    public SEnumConfiguration? EnumConfiguration { get; set; }

    public IList<SPipelineIndex> Indexes { get; set; } = new List<SPipelineIndex>();
    /// <summary>
    /// Plain string entries, kept apart from the SPipelineIndex objects in Indexes.
    /// </summary>
    public IList<string> DisabledSystemIndexes { get; set; } = new List<string>();
}
