/*
 * Holds the saved state of a union step: union settings added to the shared step state, with a
 * hand-written text form that keeps the usual record layout.
 */
using System;
using System.Text;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;


namespace ObmeDor.Core.DomainModel.Pipelines.Steps;


public record UnionStepState : StepState
{
    /// <summary>
    /// Record equality compares this contract, so a union state equals only another state reporting
    /// the same type.
    /// </summary>
    protected override Type EqualityContract => typeof(UnionStepState);


    /// <summary>
    /// New steps start with empty union settings; the remaining settings are left to the base
    /// constructor.
    /// </summary>
    public UnionStepState(Guid                           id,
                          string                         name,
                          IPipelineTableSchema           inputSchema)
        : base(id, name, inputSchema)
    {
        UnionSettings = new UnionSettings();
    }


    /// <summary>
    /// Rebuilds a step from stored parts; everything except the union settings goes to the base
    /// state.
    /// </summary>
    public UnionStepState(Guid                                      id,
                          string                                    name,
                          UnionSettings                             unionSettings,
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
        UnionSettings = unionSettings;
    }


    /// <summary>
    /// The init accessor lets a with expression replace the union settings while copying every
    /// other member.
    /// </summary>
    public UnionSettings UnionSettings { get; init; }


    public override string ToString()
    {
        StringBuilder builder = new StringBuilder();

        builder.Append("UnionStepState");
        builder.Append(" { ");

        if (PrintMembers(builder))
            builder.Append(' ');

        builder.Append('}');

        return builder.ToString();
    }


    /// <summary>
    /// Writes base members, a comma only if the base printed something, then "UnionSettings = " and
    /// the settings' text, giving "UnionStepState { &lt;base members&gt;, UnionSettings = X }".
    /// Always returns true, so ToString adds the space before the closing brace.
    /// </summary>
    protected override bool PrintMembers(StringBuilder builder)
    {
        if (base.PrintMembers(builder))
            builder.Append(", ");

        builder.Append(nameof(UnionSettings));
        builder.Append(" = ");
        builder.Append(UnionSettings);

        return true;
    }
}
