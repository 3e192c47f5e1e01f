/*
 * Defines the condition types and the fail-reason codes for conditional and cube-changed event
 * evaluation. Only ConditionType carries the localization attribute, so only it takes display text
 * from EventsText.
 */
using Pelvazo.Localization;

namespace GarmeFen.Resources.Events
{
    [LocalizableEnum(typeof(EventsText))]
    public enum ConditionType
    {
        RisesAbove,
        FallsBelow,
        IsAbove,
        IsBelow
    }

    public enum ConditionalEventEvaluationFailReason
    {
        /// <summary>
        /// None is zero, so a default result reads as no failure.
        /// </summary>
        None,
        TransitionalButNoCubeChangedAfterLastEvaluation,
        NoDataForKpiResult,
        ConditionNotMet,
        TransitionalButNoPreviousResult,
        TransitionalButEventModifiedAfterLastEvaluation,
        TransitionalButKpiModifiedAfterLastEvaluation
    }

    public enum CubeChangedEventEvaluationFailReason
    {
        None,
        CannotQueryCube,
        CubeNotChanged
    }
}
