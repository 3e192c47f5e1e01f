/*
 * Extension methods that dispatch an IStep to a per-kind callback by testing its runtime type
 * against twelve step interfaces in a fixed order. Switch and Match require a handler for every
 * kind; they differ only in that Switch returns nothing and Match returns a value. SwitchSpecific
 * and MatchSpecific take only the handlers a caller cares about and send the remaining kinds to a
 * fallback. All four throw ArgumentOutOfRangeException for a null step or one implementing none of
 * the interfaces, because a type pattern never matches null.
 */
using System;
using Pelvazo.Attributes;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps
{
    /// <summary>
    /// The four methods list the step kinds in the same order. A new kind needs a case and a
    /// parameter in each of them, or it reaches the default arm and throws.
    /// </summary>
    public static class StepExtensions
    {
        /// <summary>
        /// Runs exactly one handler: the first case whose interface the step implements, since
        /// cases are tested top to bottom. For example, a step implementing both
        /// IInitialMappingStep and IMappingStep goes only to initialMapping, because that case
        /// comes first. Every handler is required, and invoking a null delegate for the selected
        /// kind throws NullReferenceException.
        /// </summary>
        public static void Switch(this IStep step,
                                  [InstantHandle] Action<IInitialMappingStep> initialMapping,
                                  [InstantHandle] Action<IInitialPassThroughStep> initialPassthrough,
                                  [InstantHandle] Action<IMappingStep> mapping,
                                  [InstantHandle] Action<ISqlStep> sql,
                                  [InstantHandle] Action<IUnionStep> union,
                                  [InstantHandle] Action<IAggregateStep> aggregate,
                                  [InstantHandle] Action<IUnpivotStep> unpivot,
                                  [InstantHandle] Action<IHistoryStep> history,
                                  [InstantHandle] Action<ICommonOutputStep> cdm,
                                  [InstantHandle] Action<IClassificationStep> classification,
                                  [InstantHandle] Action<IRestStep> rest,
                                  [InstantHandle] Action<IForecastingStep> forecasting)
        {
            switch (step)
            {
                case IInitialMappingStep s:
                    initialMapping(s);
                    break;
                case IInitialPassThroughStep s:
                    initialPassthrough(s);
                    break;
                case IMappingStep s:
                    mapping(s);
                    break;
                case ISqlStep s:
                    sql(s);
                    break;
                case IUnionStep s:
                    union(s);
                    break;
                case IAggregateStep s:
                    aggregate(s);
                    break;
                case IUnpivotStep s:
                    unpivot(s);
                    break;
                case IHistoryStep s:
                    history(s);
                    break;
                case ICommonOutputStep s:
                    cdm(s);
                    break;
                case IClassificationStep s:
                    classification(s);
                    break;
                case IRestStep s:
                    rest(s);
                    break;
                case IForecastingStep s:
                    forecasting(s);
                    break;
                // A null step also lands here, since type patterns do not match null.
                default:
                    throw new ArgumentOutOfRangeException(nameof(step));
            }
        }

        /// <summary>
        /// Same dispatch as Switch, but every handler is optional, and a kind without its own
        /// handler is passed to fallback typed as IStep. For example, calling it with only sql on
        /// an IUnionStep runs fallback with that step, or does nothing when fallback is omitted
        /// too.
        /// </summary>
        public static void SwitchSpecific(this IStep step,
                                          [InstantHandle] Action<IInitialMappingStep> initialMapping = null,
                                          [InstantHandle] Action<IInitialPassThroughStep> initialPassthrough = null,
                                          [InstantHandle] Action<IMappingStep> mapping = null,
                                          [InstantHandle] Action<ISqlStep> sql = null,
                                          [InstantHandle] Action<IUnionStep> union = null,
                                          [InstantHandle] Action<IAggregateStep> aggregate = null,
                                          [InstantHandle] Action<IUnpivotStep> unpivot = null,
                                          [InstantHandle] Action<IHistoryStep> history = null,
                                          [InstantHandle] Action<ICommonOutputStep> cdm = null,
                                          [InstantHandle] Action<IClassificationStep> classification = null,
                                          [InstantHandle] Action<IRestStep> rest = null,
                                          [InstantHandle] Action<IForecastingStep> forecasting = null,
                                          [InstantHandle] Action<IStep> fallback = null)
        {
            // Replacing a missing fallback with a no-op means each ?? expression below always
            // yields a callable delegate. Kinds with neither a handler nor a fallback are then
            // ignored without error.
            fallback ??= _ => { };

            switch (step)
            {
                case IInitialMappingStep s:
                    (initialMapping ?? fallback)(s);
                    break;
                case IInitialPassThroughStep s:
                    (initialPassthrough ?? fallback)(s);
                    break;
                case IMappingStep s:
                    (mapping ?? fallback)(s);
                    break;
                case ISqlStep s:
                    (sql ?? fallback)(s);
                    break;
                case IUnionStep s:
                    (union ?? fallback)(s);
                    break;
                case IAggregateStep s:
                    (aggregate ?? fallback)(s);
                    break;
                case IUnpivotStep s:
                    (unpivot ?? fallback)(s);
                    break;
                case IHistoryStep s:
                    (history ?? fallback)(s);
                    break;
                case ICommonOutputStep s:
                    (cdm ?? fallback)(s);
                    break;
                case IClassificationStep s:
                    (classification ?? fallback)(s);
                    break;
                case IRestStep s:
                    (rest ?? fallback)(s);
                    break;
                case IForecastingStep s:
                    (forecasting ?? fallback)(s);
                    break;
                // The fallback covers only the twelve known kinds, so a null or unrecognised step
                // still throws here.
                default:
                    throw new ArgumentOutOfRangeException(nameof(step));
            }
        }

        /// <summary>
        /// Value-returning counterpart of Switch: it returns whatever the first matching handler
        /// returns. It uses the same case order and needs every handler supplied.
        /// </summary>
        public static T Match<T>(this IStep step,
                                 [InstantHandle] Func<IInitialMappingStep, T> initialMapping,
                                 [InstantHandle] Func<IInitialPassThroughStep, T> initialPassthrough,
                                 [InstantHandle] Func<IMappingStep, T> mapping,
                                 [InstantHandle] Func<ISqlStep, T> sql,
                                 [InstantHandle] Func<IUnionStep, T> union,
                                 [InstantHandle] Func<IAggregateStep, T> aggregate,
                                 [InstantHandle] Func<IUnpivotStep, T> unpivot,
                                 [InstantHandle] Func<IHistoryStep, T> history,
                                 [InstantHandle] Func<ICommonOutputStep, T> cdm,
                                 [InstantHandle] Func<IClassificationStep, T> classification,
                                 [InstantHandle] Func<IRestStep, T> rest,
                                 [InstantHandle] Func<IForecastingStep, T> forecasting)
        {
            // The discard arm throws, so no value of T is produced for a null or unknown step.
            return step switch
            {
                IInitialMappingStep s => initialMapping(s),
                IInitialPassThroughStep s => initialPassthrough(s),
                IMappingStep s => mapping(s),
                ISqlStep s => sql(s),
                IUnionStep s => union(s),
                IAggregateStep s => aggregate(s),
                IUnpivotStep s => unpivot(s),
                IHistoryStep s => history(s),
                ICommonOutputStep s => cdm(s),
                IClassificationStep s => classification(s),
                IRestStep s => rest(s),
                IForecastingStep s => forecasting(s),
                _ => throw new ArgumentOutOfRangeException(nameof(step))
            };
        }

        /// <summary>
        /// Fallback comes first and has no default, unlike in SwitchSpecific, because a T must come
        /// from somewhere when a kind has no handler. An explicitly passed null fallback is not
        /// replaced, so an unhandled kind then throws NullReferenceException. The common-output
        /// handler is named commonOutput here but cdm in the other three methods, which matters to
        /// callers using named arguments.
        /// </summary>
        public static T MatchSpecific<T>(this IStep step,
                                         [InstantHandle] Func<IStep, T> fallback,
                                         [InstantHandle] Func<IInitialMappingStep, T> initialMapping = null,
                                         [InstantHandle] Func<IInitialPassThroughStep, T> initialPassthrough = null,
                                         [InstantHandle] Func<IMappingStep, T> mapping = null,
                                         [InstantHandle] Func<ISqlStep, T> sql = null,
                                         [InstantHandle] Func<IUnionStep, T> union = null,
                                         [InstantHandle] Func<IAggregateStep, T> aggregate = null,
                                         [InstantHandle] Func<IUnpivotStep, T> unpivot = null,
                                         [InstantHandle] Func<IHistoryStep, T> history = null,
                                         [InstantHandle] Func<ICommonOutputStep, T> commonOutput = null,
                                         [InstantHandle] Func<IClassificationStep, T> classification = null,
                                         [InstantHandle] Func<IRestStep, T> rest = null,
                                         [InstantHandle] Func<IForecastingStep, T> forecasting = null)
        {
            // Each arm uses its specific handler when one is given and fallback otherwise.
            // Fallback takes Func<IStep, T>, so it accepts every one of the step interfaces.
            return step switch
            {
                IInitialMappingStep s => (initialMapping ?? fallback)(s),
                IInitialPassThroughStep s => (initialPassthrough ?? fallback)(s),
                IMappingStep s => (mapping ?? fallback)(s),
                ISqlStep s => (sql ?? fallback)(s),
                IUnionStep s => (union ?? fallback)(s),
                IAggregateStep s => (aggregate ?? fallback)(s),
                IUnpivotStep s => (unpivot ?? fallback)(s),
                IHistoryStep s => (history ?? fallback)(s),
                ICommonOutputStep s => (commonOutput ?? fallback)(s),
                IClassificationStep s => (classification ?? fallback)(s),
                IRestStep s => (rest ?? fallback)(s),
                IForecastingStep s => (forecasting ?? fallback)(s),
                _ => throw new ArgumentOutOfRangeException(nameof(step))
            };
        }
    }
}
