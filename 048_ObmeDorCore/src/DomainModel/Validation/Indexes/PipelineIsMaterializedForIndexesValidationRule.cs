/*
 * Warning-level rule for an index that checks the pipeline's derived materialization mode, since
 * indexes apply to table-materialized pipelines.
 */
using System;
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.Core.DomainModel.Validation.Indexes;

internal class PipelineIsMaterializedForIndexesValidationRule : IValidationRule
{
    private readonly IPipeline pipeline;

    public PipelineIsMaterializedForIndexesValidationRule(
        IValidationContext validationContext,
        IPipeline pipeline)
    {
        this.pipeline = pipeline;
        ValidationContext = validationContext;
    }

    public Enum Code => ValidationCode.PipelineNotMaterializedForIndex;

    public IValidationContext ValidationContext { get; }

    public Severity Severity => Severity.Warning;

    /// <summary>
    /// The message carries no arguments.
    /// </summary>
    public IStringFormatArguments MessageArguments => new StringFormatArguments();

    public bool? Validate()
    {
        var materializationMode = pipeline.GetDerivedMaterializationMode();


        // Table passes, while View and TrackChanges fail with a warning. Any other mode throws
        // ArgumentOutOfRangeException, so a new mode with no case here makes validation throw at
        // run time.
        var result = materializationMode switch
        {
            WarehouseMaterializationMode.Table => true,
            WarehouseMaterializationMode.View or WarehouseMaterializationMode.TrackChanges => false,
            _ => throw new ArgumentOutOfRangeException("GetDerivedMaterializationMode"),
        };

        return result;
    }
}
