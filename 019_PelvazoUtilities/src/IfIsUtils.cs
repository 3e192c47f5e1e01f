/*
 * Type-switch helpers for object. IfIs runs an action, selector or predicate only when the value
 * casts to the requested class type. ElseIfIs chains further checks through IfIsResult, which
 * carries the original value and whether an earlier check matched.
 */
using System;
using Pelvazo.Attributes;

namespace Pelvazo.Utilities
{
    public static class IfIsUtils
    {
        /// <summary>
        /// Syntax sugar on top of if (value is Type) {  } to avoid double type
        /// checking inside the body of the if statement.
        /// </summary>
        public static IfIsResult IfIs<TInput>(this object value, [InstantHandle] Action<TInput> action) where TInput : class
        {
            // Uses as, so a null value and a value of the wrong type both count as no match, and
            // the action isn't run.
            var isCorrectType = value as TInput;

            if (isCorrectType != null)
            {
                action(isCorrectType);
            }

            return new IfIsResult(value, isCorrectType != null);
        }

        // Returns whether or not we actually performed an action
        public static IfIsResult ElseIfIs<TInput>(this IfIsResult previousResult, Action<TInput> action) where TInput : class
        {
            // Once a check has matched, the same result is passed along, so later ElseIfIs actions
            // are skipped even if their type would also fit.
            return previousResult.TypeMatched ? previousResult : IfIs(previousResult.Value, action);
        }

        public class IfIsResult
        {
            internal bool TypeMatched
            {
                get;
            }

            internal object Value
            {
                get;
            }

            internal IfIsResult(object value, bool typeMatched)
            {
                TypeMatched = typeMatched;
                Value = value;
            }
        }

        public static TOutput IfIs<TInput, TOutput>(this object value, Func<TInput, TOutput> selector) where TInput : class
        {
            var isCorrectType = value as TInput;
            // No match gives default(TOutput), so the predicate overload returns false.
            return isCorrectType == null ? default(TOutput) : selector(isCorrectType);
        }

        public static bool IfIs<TInput>(this object value, Func<TInput, bool> predicate) where TInput : class
        {
            return value.IfIs<TInput, bool>(predicate);
        }
    }
}
