/*
 * Exhaustive pattern match over the four processing time limit evaluation kinds: the caller passes
 * one function per kind and gets back the result of the function whose type matches.
 */
using Pelvazo.Attributes;

namespace ObmeDor.UI.Processing
{
    public static class ProcessingTimeLimitEvaluationExtensions
    {
        [Pure]
        public static T Match<T>(this IProcessingTimeLimitEvaluation evaluation, [InstantHandle] System.Func<UnrestrictedProcessingTimeEvaluation, T> unrestricted, [InstantHandle] System.Func<NotExceedingProcessingTimeEvaluation, T> notExceeding, [InstantHandle] System.Func<WarningProcessingTimeEvaluation, T> warning, [InstantHandle] System.Func<BlockedProcessingTimeEvaluation, T> blocked)
        {
            // Any other implementation of the interface, and also null, falls through to the
            // discard arm and throws ArgumentOutOfRangeException naming the evaluation parameter.
            return evaluation switch
            {
                UnrestrictedProcessingTimeEvaluation unrestrictedEvaluation => unrestricted(unrestrictedEvaluation),
                NotExceedingProcessingTimeEvaluation notExceedingEvaluation => notExceeding(notExceedingEvaluation),
                WarningProcessingTimeEvaluation warningEvaluation => warning(warningEvaluation),
                BlockedProcessingTimeEvaluation blockedEvaluation => blocked(blockedEvaluation),
                _ => throw new System.ArgumentOutOfRangeException(nameof(evaluation)),
            };
        }
    }
}
