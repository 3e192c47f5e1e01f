/*
 * Defines the abstract base for pipeline steps, a per-column note type, and a Match helper that
 * sends a step to one of twelve handlers by its runtime subtype. Every step carries a name, an id,
 * optional unmap, filter, input schema and data info, and operation groups and column notes that
 * start as empty lists.
 */
using Pelvazo.Attributes;

namespace ObmeDor.SerializationModel;

public abstract class SStep
{
    public string Name { get; set; }

    public Guid Id { get; set; }

    public SUnmap? Unmap { get; set; }

    public SFilterSettings? FilterSettings { get; set; }

    public SPipelineTableSchema? InputSchema { get; set; }

    public IList<SStepOperationGroup> StepOperationGroups { get; set; } = new List<SStepOperationGroup>();

    public IList<SColumnNote> ColumnNotes { get; set; } = new List<SColumnNote>();

    public SStepDataInfo? DataInfo { get; set; }
}

/// <summary>
/// Attaches free text to a column, and both the column id and the note may be null.
/// </summary>
public class SColumnNote
{
    public SColumnId? ColumnId { get; set; }
    
    public string? Note { get; set; }
}

public static class SStepExtensions
{
    /// <summary>
    /// Calls exactly one handler and returns its result. Cases are tried from top to bottom and the
    /// first type match wins, so if one step type derives from another, the derived case must stay
    /// above its base. A new SStep subclass needs its own parameter and case here; otherwise it
    /// reaches default.
    /// </summary>
    public static T Match<T>(this SStep stepState, 
        [InstantHandle] Func<SInitialMappingStep, T> initialMapping,
        [InstantHandle] Func<SInitialPassThroughStep, T> initialPassthrough,
        [InstantHandle] Func<SMappingStep, T> mapping,
        [InstantHandle] Func<SSqlStep, T> sql,
        [InstantHandle] Func<SUnionStep, T> union,
        [InstantHandle] Func<SAggregateStep, T> aggregate,
        [InstantHandle] Func<SUnpivotStep, T> unpivot,
        [InstantHandle] Func<SHistoryStep, T> history, 
        [InstantHandle] Func<SCommonOutputStep, T> cdm,
        [InstantHandle] Func<SClassificationStep, T> classification,
        [InstantHandle] Func<SRestStep, T> rest,
        [InstantHandle] Func<SForecastingStep, T> forecasting)
    {
        switch (stepState)
        {
            case SInitialMappingStep s:
                return initialMapping(s);
            case SInitialPassThroughStep s:
                return initialPassthrough(s);
            case SMappingStep s:
                return mapping(s);
            case SSqlStep s:
                return sql(s);
            case SUnionStep s:
                return union(s);
            case SAggregateStep s:
                return aggregate(s);
            case SUnpivotStep s:
                return unpivot(s);
            case SHistoryStep s:
                return history(s);
            case SCommonOutputStep s:
                return cdm(s);
            case SClassificationStep s:
                return classification(s);
            case SRestStep s:
                return rest(s);
            case SForecastingStep s:
                return forecasting(s);
            // Reached for a null step, because type patterns never match null, and for any subtype
            // without a case above; both throw.
            default:
                throw new ArgumentOutOfRangeException(nameof(stepState));
        }
    }
} 
