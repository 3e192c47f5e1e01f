/*
 * Holds the saved state of an unpivot step: unpivot settings on top of the shared step state,
 * printed in the same layout a record produces by default.
 */
using System;
using System.Text;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;


namespace ObmeDor.Core.DomainModel.Pipelines.Steps;


public record UnpivotStepState : StepState
{
    /// <summary>
    /// Equals compares this value, so an unpivot state matches only states whose contract is this
    /// type.
    /// </summary>
    protected override Type EqualityContract => typeof(UnpivotStepState);


    /// <summary>
    /// Fresh steps get empty unpivot settings; the remaining settings are left to the base
    /// constructor.
    /// </summary>
    public UnpivotStepState(Guid                           id,
                            string                         name,
                            IPipelineTableSchema           inputSchema)
        : base(id, name, inputSchema)
    {
        UnpivotSettings = new UnpivotSettings();
    }


    /// <summary>
    /// Restores a saved step: all settings except unpivot are forwarded unchanged to the base
    /// state.
    /// </summary>
    public UnpivotStepState(Guid                                      id,
                            string                                    name,
                            UnpivotSettings                           unpivotSettings,
                            CalculationTransformSettings              calculationTransformSettings,
                            LookupTransformSettings                   lookupTransformSettings,
                            UnmapTransformSettings                    unmapTransformSettings,
                            FilterSettings                            filterSettings,
                            IMutablePipelineTableSchema               inputSchema,
                            IStepDataInfo                             dataInfo,
                            IColumnNotes                              columnNotes)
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
        UnpivotSettings = unpivotSettings;
    }


    /// <summary>
    /// The init accessor allows a with expression to replace these settings while the copy keeps
    /// every other member.
    /// </summary>
    public UnpivotSettings UnpivotSettings { get; init; }


    public override string ToString()
    {
        StringBuilder builder = new StringBuilder();

        builder.Append("UnpivotStepState");
        builder.Append(" { ");

        if (PrintMembers(builder))
            builder.Append(' ');

        builder.Append('}');

        return builder.ToString();
    }


    /// <summary>
    /// The comma goes in only when the base wrote members, and StringBuilder.Append(object) writes
    /// the settings' ToString text. Returning true makes ToString emit "UnpivotStepState { &lt;base
    /// members&gt;, UnpivotSettings = X }".
    /// </summary>
    protected override bool PrintMembers(StringBuilder builder)
    {
        if (base.PrintMembers(builder))
            builder.Append(", ");

        builder.Append(nameof(UnpivotSettings));
        builder.Append(" = ");
        builder.Append(UnpivotSettings);

        return true;
    }
}
