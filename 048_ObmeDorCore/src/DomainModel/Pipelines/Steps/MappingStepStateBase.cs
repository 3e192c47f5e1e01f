/*
 * Holds the saved state of a mapping step: column mapping settings on top of the shared step
 * state, with equality and text form following record rules.
 */
using System;
using System.Text;

using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps;

public abstract record MappingStepStateBase : StepState
{
    protected override Type EqualityContract => typeof(MappingStepStateBase);

    /// <summary>
    /// Starts a new step from an input schema with empty mapping settings; the other settings are
    /// left to the base constructor.
    /// </summary>
    protected MappingStepStateBase(Guid id, string name, IPipelineTableSchema inputSchema)
        : base(id, name, inputSchema)
    {
        MappingSettings = new ColumnMappingTransformSettings();
    }


    /// <summary>
    /// Rebuilds a step from stored parts: every setting except the column mapping is forwarded to
    /// the base state.
    /// </summary>
    protected MappingStepStateBase(Guid                                      id,
                                 string                                      name,
                                 ColumnMappingTransformSettings              columnMappingTransformSettings,
                                 CalculationTransformSettings                calculationTransformSettings,
                                 LookupTransformSettings                     lookupTransformSettings,
                                 UnmapTransformSettings                      unmapTransformSettings,
                                 FilterSettings                              filterSettings,
                                 IMutablePipelineTableSchema                 inputSchema,
                                 IStepDataInfo                               dataInfo,
                                 IColumnNotes                                columnNotes)
        : base(id,
               name,
               calculationTransformSettings,
               lookupTransformSettings,
               unmapTransformSettings,
               filterSettings,
               inputSchema,
               dataInfo,
               columnNotes)
    {
        MappingSettings = columnMappingTransformSettings;
    }


    /// <summary>
    /// Get-only, so only a constructor sets it; a with expression carries the same reference into
    /// the copy.
    /// </summary>
    public ColumnMappingTransformSettings MappingSettings { get; }


    public override string ToString()
    {
        StringBuilder builder = new StringBuilder();

        builder.Append("MappingStepStateBase");
        builder.Append(" { ");

        if (PrintMembers(builder))
            builder.Append(' ');

        builder.Append('}');

        return builder.ToString();
    }


    /// <summary>
    /// Appends the base members first, adds a comma only when the base wrote any, then this
    /// property, giving "&lt;base members&gt;, MappingSettings = X". Returning true makes ToString
    /// add the space before the closing brace.
    /// </summary>
    protected override bool PrintMembers(StringBuilder builder)
    {
        if (base.PrintMembers(builder))
            builder.Append(", ");

        builder.Append(nameof(MappingSettings));
        builder.Append(" = ");
        builder.Append(MappingSettings);

        return true;
    }
}
