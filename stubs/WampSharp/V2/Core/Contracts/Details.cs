// Part of the WampSharp stand-in (not served here): the option and detail objects exchanged while a
// session is opened, closed and used.
using System.Collections.Generic;

namespace WampSharp.V2.Core.Contracts
{
    /// <summary>Options of a procedure registration.</summary>
    public class RegisterOptions
    {
    }

    /// <summary>Options of a procedure call.</summary>
    public class CallOptions
    {
    }

    /// <summary>Options of a publication.</summary>
    public class PublishOptions
    {
        /// <summary>Whether the publisher's own subscriptions are left out; true when unset.</summary>
        public bool? ExcludeMe { get; set; }
    }

    /// <summary>Options of a subscription.</summary>
    public class SubscribeOptions
    {
    }

    /// <summary>What a client says about itself when it asks to join a realm.</summary>
    public class HelloDetails
    {
        /// <summary>The authentication methods the client can answer a challenge with; null when none.</summary>
        public string[] AuthenticationMethods { get; set; }

        public string AuthenticationId { get; set; }
    }

    /// <summary>What the router tells a client that has joined a realm.</summary>
    public class WelcomeDetails
    {
        public string AuthenticationRole { get; set; }
        public string AuthenticationMethod { get; set; }
        public string AuthenticationId { get; set; }
        public string AuthenticationProvider { get; set; }
    }

    /// <summary>Extra data of an authentication challenge.</summary>
    public class ChallengeDetails
    {
    }

    /// <summary>Extra data sent with an answer to a challenge.</summary>
    public class AuthenticateExtraData
    {
    }

    /// <summary>A client's answer to an authentication challenge.</summary>
    public class AuthenticationResponse
    {
        public string Signature { get; set; }
    }

    /// <summary>Details of a session's end.</summary>
    public class GoodbyeDetails
    {
        public string Message { get; set; }
    }

    /// <summary>The router's answer when a client ends its session.</summary>
    public class GoodbyeMessage
    {
        public string Reason { get; set; }
        public GoodbyeDetails Details { get; set; }
    }

    /// <summary>URIs of the errors and close reasons the router and clients use.</summary>
    public static class WampErrors
    {
        public const string CannotAuthenticate = "wamp.error.cannot_authenticate";
        public const string AuthenticationFailed = "wamp.error.authentication_failed";
        public const string NotAuthorized = "wamp.error.not_authorized";
        public const string NoSuchRealm = "wamp.error.no_such_realm";
        public const string NoSuchProcedure = "wamp.error.no_such_procedure";
        public const string ProcedureAlreadyExists = "wamp.error.procedure_already_exists";
        public const string NoSuchRegistration = "wamp.error.no_such_registration";
        public const string NoSuchSubscription = "wamp.error.no_such_subscription";
        public const string CalleeUnregistered = "wamp.error.callee_unregistered";
        public const string Canceled = "wamp.error.canceled";
        public const string RuntimeError = "wamp.error.runtime_error";
        public const string ProtocolViolation = "wamp.error.protocol_violation";
        public const string GoodbyeAndOut = "wamp.close.goodbye_and_out";
        public const string SystemShutdown = "wamp.close.system_shutdown";
        public const string CloseKilled = "wamp.close.killed";
    }

    public static class WampDetailsExtensions
    {
        /// <summary>
        /// Reads a detail as <typeparamref name="T"/>; details that crossed the wire are JSON tokens and
        /// are converted. A missing key (or null) gives the default.
        /// </summary>
        public static T Get<T>(this IDictionary<string, object> details, string key)
        {
            if (details == null || !details.TryGetValue(key, out var value) || value == null)
                return default;
            if (value is T typed)
                return typed;
            if (value is Newtonsoft.Json.Linq.JToken token)
                return token.Type == Newtonsoft.Json.Linq.JTokenType.Null ? default : token.ToObject<T>();
            return (T)System.Convert.ChangeType(value, typeof(T));
        }
    }
}
