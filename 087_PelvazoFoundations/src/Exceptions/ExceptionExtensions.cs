using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;

namespace Pelvazo.Exceptions
{
    public static class ExceptionExtensions
    {
        /// <summary>
        /// Whether the exception must always propagate rather than be caught and handled: the process is in trouble
        /// (out of memory, stack overflow, access violation, thread abort) or the work was cancelled.
        /// Wrappers (aggregate, target invocation, type initialization) count when what they wrap does.
        /// </summary>
        public static bool AlwaysThrow(this Exception exception)
        {
            switch (exception)
            {
                case null:
                    return false;
                case OutOfMemoryException _:
                case StackOverflowException _:
                case AccessViolationException _:
                case ThreadAbortException _:
                case SEHException _:
                case OperationCanceledException _:
                    return true;
                case AggregateException aggregate:
                    return aggregate.InnerExceptions.Any(AlwaysThrow);
                case TargetInvocationException _:
                case TypeInitializationException _:
                    return exception.InnerException.AlwaysThrow();
                default:
                    return false;
            }
        }

        /// <summary>
        /// The message to show the user: the advanced message of the first <see cref="LocalizedException"/>
        /// in the exception or what it wraps (inner and aggregated exceptions); null when there is none.
        /// </summary>
        public static string GetLocalizedMessage(this Exception exception)
        {
            switch (exception)
            {
                case null:
                    return null;
                case LocalizedException localized:
                    return localized.AdvancedErrorMessage;
                case AggregateException aggregate:
                    return aggregate.InnerExceptions.Select(GetLocalizedMessage).FirstOrDefault(m => m != null);
                default:
                    return exception.InnerException.GetLocalizedMessage();
            }
        }
    
        /// <summary>
        /// The exception and the exceptions it wraps (inner exceptions, and each exception of an
        /// <see cref="AggregateException"/>), outermost first.
        /// </summary>
        private static IEnumerable<Exception> Chain(this Exception exception)
        {
            if (exception == null) yield break;
            yield return exception;
            var inner = exception is AggregateException aggregate
                ? aggregate.InnerExceptions
                : (IEnumerable<Exception>)new[] { exception.InnerException };
            foreach (var e in inner.Where(e => e != null))
            foreach (var wrapped in e.Chain())
                yield return wrapped;
        }

        /// <summary>The exception and what it wraps, written as <paramref name="formatting"/> says, one exception per <paramref name="separator"/>.</summary>
        public static string GetText(this Exception exception, ExceptionTextFormatting formatting = ExceptionTextFormatting.PlainText, string separator = null)
        {
            if (exception == null) return null;
            separator ??= Environment.NewLine;
            IEnumerable<string> parts;
            switch (formatting)
            {
                case ExceptionTextFormatting.Messages:
                    parts = exception.Chain().Select(e => e.Message);
                    break;
                case ExceptionTextFormatting.Html:
                    parts = exception.Chain().Select(e => WebUtility.HtmlEncode(e.GetType().FullName + ": " + e.Message));
                    break;
                default:
                    parts = exception.Chain().Select(e => e.GetType().FullName + ": " + e.Message
                                                          + (e.StackTrace == null ? string.Empty : Environment.NewLine + e.StackTrace));
                    break;
            }
            return string.Join(separator, parts);
        }

        /// <summary>The messages of the exception and what it wraps, one a line.</summary>
        public static string GetTextSimple(this Exception exception)
            => exception.GetText(ExceptionTextFormatting.Messages, Environment.NewLine);

        /// <summary>Everything: types, messages and stack traces of the exception and what it wraps.</summary>
        public static string GetTextVerbose(this Exception exception)
            => exception.GetText(ExceptionTextFormatting.PlainText, Environment.NewLine + Environment.NewLine);

        /// <summary>
        /// The type and message of the exception and of each exception it wraps, joined by <paramref name="separator"/>;
        /// for a <see cref="LocalizedException"/> the message is its log message.
        /// </summary>
        public static string GetTechnicalMessage(this Exception exception, string separator)
            => exception == null ? null : string.Join(separator ?? Environment.NewLine, exception.Chain().Select(e => e.GetType().Name + ": " + e.Message));

        /// <summary>The messages of the exception and what it wraps on one line, each distinct message once.</summary>
        public static string FlattenMessage(this Exception exception)
            => exception == null ? null : string.Join(" ", exception.Chain().Select(e => e.Message?.Trim()).Where(m => !string.IsNullOrEmpty(m)).Distinct());
    }
}
