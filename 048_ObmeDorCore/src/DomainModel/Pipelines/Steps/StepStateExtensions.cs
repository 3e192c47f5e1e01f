/*
 * Extension methods that dispatch an IStepState to a per-kind callback by matching it against
 * twelve concrete state classes, in the same order used for step dispatch. Switch and Match
 * require every handler, while MatchSpecific makes all of them optional and routes the unhandled
 * kinds to a fallback. A null state, or a state of any other type, throws
 * ArgumentOutOfRangeException.
 */
using System;
using Pelvazo.Attributes;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps
{
    public static class StepStateExtensions
    {
        /// <summary>
        /// Runs the one handler chosen by the first class pattern the state matches. A class
        /// pattern also matches subclasses, so a type derived from one of these states is sent to
        /// its base class's handler. The handler for the kind actually passed must be non-null.
        /// </summary>
        public static void Switch(this IStepState stepState,
                                  [InstantHandle] Action<InitialMappingStepState> initialMapping,
                                  [InstantHandle] Action<InitialPassThroughStepState> initialPassthrough,
                                  [InstantHandle] Action<MappingStepState> mapping,
                                  [InstantHandle] Action<SqlStepState> sql,
                                  [InstantHandle] Action<UnionStepState> union,
                                  [InstantHandle] Action<AggregateStepState> aggregate,
                                  [InstantHandle] Action<UnpivotStepState> unpivot,
                                  [InstantHandle] Action<HistoryStepState> history,
                                  [InstantHandle] Action<CommonOutputStepState> cdm,
                                  [InstantHandle] Action<ClassificationStepState> classification,
                                  [InstantHandle] Action<RestStepState> rest,
                                  [InstantHandle] Action<ForecastingStepState> forecasting)
        {
            switch (stepState)
            {
                case InitialMappingStepState s:
                    initialMapping(s);
                    break;
                case InitialPassThroughStepState s:
                    initialPassthrough(s);
                    break;
                case MappingStepState s:
                    mapping(s);
                    break;
                case SqlStepState s:
                    sql(s);
                    break;
                case UnionStepState s:
                    union(s);
                    break;
                case AggregateStepState s:
                    aggregate(s);
                    break;
                case UnpivotStepState s:
                    unpivot(s);
                    break;
                case HistoryStepState s:
                    history(s);
                    break;
                case CommonOutputStepState s:
                    cdm(s);
                    break;
                case ClassificationStepState s:
                    classification(s);
                    break;
                case RestStepState s:
                    rest(s);
                    break;
                case ForecastingStepState s:
                    forecasting(s);
                    break;
                // A null state reaches this arm as well, because class patterns never match null.
                default:
                    throw new ArgumentOutOfRangeException(nameof(stepState));
            }
        }

        /// <summary>
        /// Returns the result of the single matching handler. It uses the same order as Switch and
        /// throws the same exception for null or unknown states.
        /// </summary>
        public static T Match<T>(this IStepState stepState,
                                 [InstantHandle] Func<InitialMappingStepState, T> initialMapping,
                                 [InstantHandle] Func<InitialPassThroughStepState, T> initialPassthrough,
                                 [InstantHandle] Func<MappingStepState, T> mapping,
                                 [InstantHandle] Func<SqlStepState, T> sql,
                                 [InstantHandle] Func<UnionStepState, T> union,
                                 [InstantHandle] Func<AggregateStepState, T> aggregate,
                                 [InstantHandle] Func<UnpivotStepState, T> unpivot,
                                 [InstantHandle] Func<HistoryStepState, T> history,
                                 [InstantHandle] Func<CommonOutputStepState, T> cdm,
                                 [InstantHandle] Func<ClassificationStepState, T> classification,
                                 [InstantHandle] Func<RestStepState, T> rest,
                                 [InstantHandle] Func<ForecastingStepState, T> forecasting)
        {
            // The discard arm throws, so no default T is returned for an unrecognised state.
            return stepState switch
            {
                InitialMappingStepState s => initialMapping(s),
                InitialPassThroughStepState s => initialPassthrough(s),
                MappingStepState s => mapping(s),
                SqlStepState s => sql(s),
                UnionStepState s => union(s),
                AggregateStepState s => aggregate(s),
                UnpivotStepState s => unpivot(s),
                HistoryStepState s => history(s),
                CommonOutputStepState s => cdm(s),
                ClassificationStepState s => classification(s),
                RestStepState s => rest(s),
                ForecastingStepState s => forecasting(s),
                _ => throw new ArgumentOutOfRangeException(nameof(stepState))
            };
        }

        /// <summary>
        /// Unlike the step version, fallback here is optional and comes last. The receiver is named
        /// step, so the exception for an unknown state reports step rather than stepState.
        /// </summary>
        public static T MatchSpecific<T>(this IStepState step,
                                         [InstantHandle] Func<InitialMappingStepState, T> initialMapping = null,
                                         [InstantHandle] Func<InitialPassThroughStepState, T> initialPassthrough = null,
                                         [InstantHandle] Func<MappingStepState, T> mapping = null,
                                         [InstantHandle] Func<SqlStepState, T> sql = null,
                                         [InstantHandle] Func<UnionStepState, T> union = null,
                                         [InstantHandle] Func<AggregateStepState, T> aggregate = null,
                                         [InstantHandle] Func<UnpivotStepState, T> unpivot = null,
                                         [InstantHandle] Func<HistoryStepState, T> history = null,
                                         [InstantHandle] Func<CommonOutputStepState, T> commonOutput = null,
                                         [InstantHandle] Func<ClassificationStepState, T> classification = null,
                                         [InstantHandle] Func<RestStepState, T> rest = null,
                                         [InstantHandle] Func<ForecastingStepState, T> forecasting = null,
                                         [InstantHandle] Func<IStepState, T> fallback = null)
        {
            // Without a fallback, unhandled kinds yield default(T): null for reference types and 0
            // for int. For example, MatchSpecific<int>(sql: s => 1) on a UnionStepState returns 0,
            // the same value a handler returning 0 would give.
            fallback ??= _ => default;

            // A supplied handler takes precedence over fallback. Fallback accepts IStepState, so
            // it fits every arm.
            return step switch
            {
                InitialMappingStepState s => (initialMapping ?? fallback)(s),
                InitialPassThroughStepState s => (initialPassthrough ?? fallback)(s),
                MappingStepState s => (mapping ?? fallback)(s),
                SqlStepState s => (sql ?? fallback)(s),
                UnionStepState s => (union ?? fallback)(s),
                AggregateStepState s => (aggregate ?? fallback)(s),
                UnpivotStepState s => (unpivot ?? fallback)(s),
                HistoryStepState s => (history ?? fallback)(s),
                CommonOutputStepState s => (commonOutput ?? fallback)(s),
                ClassificationStepState s => (classification ?? fallback)(s),
                RestStepState s => (rest ?? fallback)(s),
                ForecastingStepState s => (forecasting ?? fallback)(s),
                _ => throw new ArgumentOutOfRangeException(nameof(step))
            };
        }
    }
}
