// Part of the WampSharp stand-in (not served here): the errors a remote call, a join or a broken
// connection surface as.
using System;
using System.Collections.Generic;
using System.Linq;
using WampSharp.V2.Client;

namespace WampSharp.V2.Core.Contracts
{
    /// <summary>
    /// An error with a URI. Thrown by a callee it travels to the caller with its details, arguments and
    /// keyword arguments, where it is thrown again; values that crossed the wire arrive as JSON tokens.
    /// </summary>
    public class WampException : Exception
    {
        public WampException(string errorUri, params object[] arguments)
            : this(new Dictionary<string, object>(), errorUri, arguments, null)
        {
        }

        public WampException(IDictionary<string, object> details, string errorUri, object[] arguments, IDictionary<string, object> argumentsKeywords)
            : this(details, errorUri, arguments, argumentsKeywords, null, null)
        {
        }

        public WampException(IDictionary<string, object> details, string errorUri, object[] arguments,
            IDictionary<string, object> argumentsKeywords, string message, Exception innerException)
            : base(message ?? DefaultMessage(errorUri, arguments), innerException)
        {
            Details = details;
            ErrorUri = errorUri;
            Arguments = arguments;
            ArgumentsKeywords = argumentsKeywords;
        }

        public string ErrorUri { get; }
        public IDictionary<string, object> Details { get; }
        public object[] Arguments { get; }
        public IDictionary<string, object> ArgumentsKeywords { get; }

        private static string DefaultMessage(string errorUri, object[] arguments)
        {
            var first = arguments?.FirstOrDefault();
            return first != null ? errorUri + ": " + first : errorUri;
        }
    }

    /// <summary>A join refused by the router's authentication, or a challenge the client can't answer.</summary>
    public class WampAuthenticationException : WampException
    {
        public WampAuthenticationException(string message, string reason = WampErrors.AuthenticationFailed)
            : base(new Dictionary<string, object> { ["message"] = message }, reason, new object[] { message }, null, message, null)
        {
        }
    }

    /// <summary>The session ended (or could not be opened) while an operation waited on it.</summary>
    public class WampConnectionBrokenException : Exception
    {
        public WampConnectionBrokenException(SessionCloseType closeType, string reason, GoodbyeDetails details, Exception innerException = null)
            : base("The WAMP connection was closed (" + closeType + (reason != null ? ", " + reason : "") +
                   (details?.Message != null ? ": " + details.Message : "") + ")", innerException)
        {
            CloseType = closeType;
            Reason = reason;
            Details = details;
        }

        public SessionCloseType CloseType { get; }
        public string Reason { get; }
        public GoodbyeDetails Details { get; }
    }
}
