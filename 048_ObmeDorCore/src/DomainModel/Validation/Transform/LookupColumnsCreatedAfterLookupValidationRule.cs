/*
 * Fails a lookup when a column used by its path's relationships exists in the step's schema but
 * not in the lookup schema. The host is the relationship provider of the first path part.
 * Relationships from the host contribute their local columns, relationships into the host
 * contribute their remote columns, and each column is resolved against both schemas.
 */
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Lookup;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Validation.Transform;

internal class LookupColumnsCreatedAfterLookupValidationRule : IValidationRule
{
    private readonly IHydratedLookupSettings _settings;
    private readonly IPipelineTableSchema _lookupSchema;

    public LookupColumnsCreatedAfterLookupValidationRule(
        IValidationContext validationContext,
        IHydratedLookupSettings settings,
        IPipelineTableSchema lookupSchema)
    {
        _settings = settings;
        _lookupSchema = lookupSchema;
        ValidationContext = validationContext;
    }

    public Enum Code => ValidationCode.LookupShouldBeOnSubsequentStep;

    public IValidationContext ValidationContext { get; }

    public Severity Severity => Severity.Error;

    public IStringFormatArguments MessageArguments
    {
        get
        {
            return new StringFormatArguments((string)_settings.Name.Display);
        }
    }

    public bool? Validate()
    {
        IRelationshipProviderReference hostPipeline = _settings.LookupPath.First().RelationshipReference.RelationshipProviderReference;
        IReadOnlyList<IRelationship> pathRelationshipsFromHost = PathRelationshipsFromHost(hostPipeline);
        IReadOnlyList<IRelationship> pathRelationshipsToHost = PathRelationshipsToHost(hostPipeline);

        // If no path relationship touches the host in either direction there are no columns to
        // check, so the rule yields null instead of a verdict.
        if (pathRelationshipsFromHost.Concat(pathRelationshipsToHost).None())
        {
            return null;
        }

        IReadOnlyList<ILocalColumnReference> localColumns = pathRelationshipsFromHost.SelectMany(r => r.LocalColumns()).ToList();
        IReadOnlyList<IColumnReference> remoteColumns = pathRelationshipsToHost.SelectMany(r => r.RemoteColumns()).ToList();

        // Columns that the lookup schema cannot resolve are the candidates for failure.
        List<ColumnId> relationshipColumnIds = localColumns.Concat(remoteColumns)
            .Where(m => m.Resolve(_lookupSchema) == null).Select(m => m.ColumnId).ToList();

        IPipelineTableSchema stepSchema = ValidationContext.Step.GetSchema();
        HashSet<ColumnId> missingFromStepSchema = localColumns.Concat(remoteColumns)
            .Where(m => m.Resolve(stepSchema) == null)
            .Select(m => m.ColumnId).ToHashSet();

        // Passes only if every candidate is also missing from the step schema. For example, a
        // column that resolves in the step schema but not in the lookup schema stays in the list
        // and makes the result false.
        return relationshipColumnIds.Where(c => !missingFromStepSchema.Contains(c)).ToList().None();
    }

    /// <summary>
    /// Resolves before filtering because the filter needs the resolved relationship's primary key
    /// reference; references that do not resolve are dropped by NotNull.
    /// </summary>
    private List<IRelationship> PathRelationshipsToHost(IRelationshipProviderReference hostPipeline) =>
        _settings.LookupPath
            .Select(pp => pp.RelationshipReference)
            .Select(r => r.Resolve())
            .NotNull()
            .Where(r => hostPipeline.IdEquals(r.PrimaryKeyReference))
            .ToList();

    /// <summary>
    /// Filters on the unresolved reference's provider before resolving, so only host-provided
    /// relationships get resolved.
    /// </summary>
    private List<IRelationship> PathRelationshipsFromHost(IRelationshipProviderReference hostPipeline) =>
        _settings.LookupPath
            .Select(pp => pp.RelationshipReference)
            .Where(r => r.RelationshipProviderReference.IdEquals(hostPipeline))
            .Select(r => r.Resolve())
            .NotNull()
            .ToList();
}
