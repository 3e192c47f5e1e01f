/*
 * Fails a lookup when a pipeline on its path has no warehouse modified-time column while the
 * current schema has one. Validate records the first such path part. MessageArguments asserts that
 * part is non-null, so the message is built only after a failing Validate.
 */
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Lookup;
using ObmeDor.Core.IncrementalLoad;

namespace ObmeDor.Core.DomainModel.Validation.Transform;

internal class LookupPathPipelinesMustHaveTimestampValidationRule : IValidationRule
{
    private readonly IHydratedLookupSettings _settings;
    private readonly ILookupHasMissingRelationshipOrPipelinesJudge _lokHasMissingRelationshipOrPipelinesJudge;
    private readonly IPipelineTableSchema _schema;
    private ILookupPathPart? _partWithoutTimestamp;

    public LookupPathPipelinesMustHaveTimestampValidationRule(
        IValidationContext validationContext,
        IHydratedLookupSettings settings,
        ILookupHasMissingRelationshipOrPipelinesJudge lokHasMissingRelationshipOrPipelinesJudge,
        IPipelineTableSchema currentSchema)
    {
        _settings = settings;
        _lokHasMissingRelationshipOrPipelinesJudge = lokHasMissingRelationshipOrPipelinesJudge;
        _schema = currentSchema;
        ValidationContext = validationContext;
    }

    public Enum Code => ValidationCode.LookupPathPipelineHasNoTimestamp;

    public IValidationContext ValidationContext { get; }

    public Severity Severity => Severity.Error;

    public IStringFormatArguments MessageArguments
    {
        get { return StringFormatArguments.Empty.Add((string)_settings.Name.Display).Add(_partWithoutTimestamp!.RelationshipReference.LastKnownState.PrimaryKey.Name); }
    }

    public bool? Validate()
    {
        // The check applies only when the current schema has a modified-time column and the
        // lookup's relationships and pipelines all exist. Otherwise it yields null, which also
        // allows the Resolve below to be asserted non-null.
        if (HasNoTimestampColumn(_schema) || _lokHasMissingRelationshipOrPipelinesJudge.LookupHasMissingRelationshipOrPipelines(_settings))
        {
            return null;
        }

        // For example, with three path parts where only the second pipeline lacks the column, that
        // part is stored and the result is false.
        _partWithoutTimestamp = _settings.LookupPath.FirstOrDefault(p => HasNoTimestampColumn(p.RelationshipReference.PrimaryKeyReference.Resolve()!.Schema));

        return _partWithoutTimestamp == null;
    }

    /// <summary>
    /// A schema lacks the timestamp when none of its columns is recognised as a warehouse
    /// modified-time column.
    /// </summary>
    private static bool HasNoTimestampColumn(IPipelineTableSchema schema) =>
        schema.Columns.None(c => WarehouseIncrementalLoadSchema.IsWarehouseModifiedTimeColumn(c));
}
