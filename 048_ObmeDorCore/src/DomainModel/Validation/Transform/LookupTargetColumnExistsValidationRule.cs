/*
 * Fails a lookup whose lookup column cannot be found in the given schema through the last path
 * part's primary key. It yields null when that last relationship is unresolved or its primary key
 * reference is invalid.
 */
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Lookup;

namespace ObmeDor.Core.DomainModel.Validation.Transform;

internal class LookupTargetColumnExistsValidationRule : IValidationRule
{
    private readonly IHydratedLookupSettings _settings;
    private readonly IPipelineTableSchema _schema;

    public LookupTargetColumnExistsValidationRule(
        IValidationContext validationContext,
        IHydratedLookupSettings settings,
        IPipelineTableSchema schema)
    {
        _settings = settings;
        _schema = schema;
        ValidationContext = validationContext;
    }

    public Enum Code => ValidationCode.LookupMissingTargetColumn;

    public IValidationContext ValidationContext { get; }

    public Severity Severity => Severity.Error;

    public IStringFormatArguments MessageArguments
    {
        get
        {
            // Names the lookup column and the primary key. The key name is taken from the
            // relationship's last known state rather than by resolving the relationship.
            return new StringFormatArguments((string)_settings.LookupColumn.Name)
                .Add(_settings.LookupPath.Last().RelationshipReference.LastKnownState.PrimaryKey.Name);
        }
    }

    public bool? Validate()
    {
        if (_settings.LookupPath.Last().RelationshipReference.Resolve()?.PrimaryKeyReference is not { IsValid: true })
        {
            return null;
        }

        return new LookupColumnReferenceResolver().Resolve(_schema, _settings) != null;
    }
}
