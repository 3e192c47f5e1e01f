/*
 * Warns when the lookup's source column type cannot be assigned to the lookup's final data type.
 * The source column is found through the last path part's relationship and cached. Validate must
 * run before MessageArguments, which reads the local type that Validate stores.
 */
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Lookup;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Validation.Transform;

internal class LookupDataTypeIsCompatibleValidationRule : IValidationRule
{
    private readonly IHydratedLookupSettings _settings;
    private readonly IPipelineTableSchema _schema;
    private DataType? _localDataType;
    private IColumn? _sourceColumn;

    public LookupDataTypeIsCompatibleValidationRule(
        IValidationContext validationContext,
        IHydratedLookupSettings settings,
        IPipelineTableSchema schema)
    {
        _settings = settings;
        _schema = schema;
        ValidationContext = validationContext;
    }

    public Enum Code => ValidationCode.LookupDataTypeIsIncompatible;

    public IValidationContext ValidationContext { get; }

    public Severity Severity => Severity.Warning;

    public IStringFormatArguments MessageArguments
    {
        get
        {
            return new StringFormatArguments(SourceColumn.DataType.FriendlyName)
                .Add(_localDataType!.FriendlyName);
        }
    }

    public bool? Validate()
    {
        // Yields null rather than a verdict when there is no source column: the relationship is
        // unresolved, its primary key reference is invalid, or the resolver finds nothing.
        if (SourceColumn == null)
        {
            return null;
        }

        _localDataType = _settings.FinalDataType;

        return SourceColumn.DataType.IsAssignableTo(_localDataType);
    }

    /// <summary>
    /// Only a non-null result is cached; a null result makes each later access call GetSourceColumn
    /// again.
    /// </summary>
    private IColumn? SourceColumn => _sourceColumn ??= GetSourceColumn();

    private IColumn? GetSourceColumn()
    {
        IRelationship? relationship = _settings.LookupPath.Last().RelationshipReference.Resolve();

        if (relationship?.PrimaryKeyReference is not { IsValid: true })
        {
            return null;
        }

        return new LookupColumnReferenceResolver().Resolve(_schema, _settings);
    }
}
