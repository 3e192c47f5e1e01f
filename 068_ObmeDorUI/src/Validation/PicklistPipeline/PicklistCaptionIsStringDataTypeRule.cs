/*
 * Checks that the caption column of a picklist pipeline resolves, against the pipeline's table
 * schema, to a data type accepted as an enum caption. When no caption column is configured, the
 * primary key column from the pipeline's analytics is checked instead.
 */
namespace ObmeDor.UI.Validation.PicklistPipeline;

using Core.DomainModel.Pipelines;
using Core.DomainModel.Pipelines.Picklists;
using Core.DomainModel.Pipelines.Results;
using Core.DomainModel.Validation;
using Core.Relational;
using Pelvazo.Utilities;

internal class PicklistCaptionIsStringDataTypeRule : IValidationRule
{
    private readonly IPipeline _pipeline;
    private readonly IPipelineTableSchema _pipelineSchema;

    public PicklistCaptionIsStringDataTypeRule(IValidationContext validationContext, IPipeline pipeline, IPipelineTableSchema pipelineSchema)
    {
        _pipeline = pipeline;
        _pipelineSchema = pipelineSchema;
        ValidationContext = validationContext;
    }

    public Enum Code => Core.DomainModel.Validation.ValidationCode.PicklistCaptionColumnIsNotConfigured;

    public IValidationContext ValidationContext { get; }

    public Severity Severity => Severity.Error;

    /// <summary>
    /// With the primary key fallback there is no caption column, so an empty name is passed in
    /// place of it.
    /// </summary>
    public IStringFormatArguments MessageArguments =>
    new StringFormatArguments(_pipeline.PicklistConfiguration.CaptionColumn?.Name ?? string.Empty, _pipeline.Name.Display.Value);

    public bool? Validate()
    {
        var captionColumn = _pipeline.PicklistConfiguration.CaptionColumn;
        // column may be null, for example when there is no caption column and the primary key
        // reference is absent; SafeNullable receives it as is.
        var column = captionColumn != null
            ? captionColumn.Resolve(_pipelineSchema)
            : _pipeline.Analytics.PrimaryKeyColumnReference?.Resolve(_pipelineSchema);

        return column.SafeNullable(IsStringDataType);

    }

    private static bool IsStringDataType(IColumn column)
    {
        // Any supported caption type gives true whichever one it is; every other type takes the
        // false branch.
        return column.DataType.MatchSupportedEnumCaptionTypes(_ => true, () => false);

    }
}
