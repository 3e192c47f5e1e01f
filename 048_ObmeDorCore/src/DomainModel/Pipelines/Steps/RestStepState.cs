/*
 * Step state for a REST step. It extends StepState with one RestSettings value and supplies the
 * record members for printing, hashing, equality and copying, so that this value takes part in
 * each of them alongside the inherited members.
 */
using System.Text;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps;

public record RestStepState : StepState
{
    public RestStepState(
        Guid id, string name, IPipelineTableSchema inputSchema) : base(id, name, inputSchema)
    {
        // A state created from just an id, name and schema starts with fresh settings from
        // RestSettings.New instead of an unset value.
        RestSettings = Rest.RestSettings.New();
    }

    public RestStepState(
        Guid id,
        string name,
        CalculationTransformSettings 
            calculationTransformSettings,
        LookupTransformSettings 
            lookupTransformSettings,
        UnmapTransformSettings 
            unmapTransformSettings,
        FilterSettings filterSettings,
        IMutablePipelineTableSchema 
            inputSchema, 
        IStepDataInfo dataInfo,
        IColumnNotes columnNotes,
        Rest.RestSettings restSettings) : base(
        id,
        name,
        calculationTransformSettings,
        lookupTransformSettings,
        unmapTransformSettings,
        filterSettings,
        inputSchema,
        dataInfo,
        columnNotes
    )
    {
        RestSettings = restSettings;
    }
    private Rest.RestSettings rrestsettings;
    public Rest.RestSettings RestSettings
    {
        get => rrestsettings;
        set => rrestsettings = value;
    }

    public override string ToString()
    {
        StringBuilder builder = new StringBuilder();
        builder.Append("RestStepState");
        builder.Append(" { ");
        // PrintMembers here always returns true, so the text always has a space before the closing
        // brace, giving "RestStepState { <base members>, RestSettings = <value> }".
        if (PrintMembers(builder))
        {
            builder.Append(' ');
        }
        builder.Append('}');
        return builder.ToString();
    }

    protected override bool PrintMembers(StringBuilder builder)
    {
        if (base.PrintMembers(builder))
        {
            builder.Append(", ");
        }
        builder
            .Append(nameof(RestSettings))
            .Append(" = ")
            .Append(RestSettings);
        return true;
    }

    public override int GetHashCode()
    {
        // Mixes the inherited hash with the settings hash, so states that differ only in
        // RestSettings usually hash differently.
        return base.GetHashCode() * -1521134295 + EqualityComparer<Rest.RestSettings>.Default.GetHashCode(rrestsettings);
    }

    public virtual bool Equals(RestStepState? other)
    {
        // Because && binds tighter than ||, this reads: same reference, or base members equal and
        // settings equal. The record base Equals returns false for a null other, so
        // other.rrestsettings is never read on null.
        return (object)this == other
               || base.Equals(other)
               && EqualityComparer<Rest.RestSettings>.Default.Equals(rrestsettings, other.rrestsettings);
    }

    protected RestStepState(RestStepState original) : base(original)
    {
        rrestsettings = original.rrestsettings;
    }
}
