// Part of the WampSharp stand-in (not served here): what a client sees of its session in a realm.
using System;
using System.Threading.Tasks;
using WampSharp.Core.Listener;
using WampSharp.V2.Core.Contracts;

namespace WampSharp.V2.Client
{
    public interface IWampRealmProxy
    {
        string Name { get; }
        IWampRealmServiceProvider Services { get; }
        IWampClientConnectionMonitor Monitor { get; }
        IWampTopicContainerProxy TopicContainer { get; }
    }

    public interface IWampClientConnectionMonitor
    {
        /// <summary>True while the session is established.</summary>
        bool IsConnected { get; }

        /// <summary>Raised when the router welcomes the client into the realm.</summary>
        event EventHandler<WampSessionCreatedEventArgs> ConnectionEstablished;

        /// <summary>Raised when an established session ends, whoever ended it.</summary>
        event EventHandler<WampSessionCloseEventArgs> ConnectionBroken;

        /// <summary>Raised when the connection fails (it can't be made, or it breaks).</summary>
        event EventHandler<WampConnectionErrorEventArgs> ConnectionError;
    }

    public interface IWampTopicContainerProxy
    {
        IWampTopicProxy GetTopicByUri(string topicUri);
    }

    public interface IWampTopicProxy
    {
        string TopicUri { get; }

        /// <summary>Publishes the arguments to the topic's subscribers; gives the publication id.</summary>
        Task<long?> Publish(PublishOptions options, params object[] arguments);
    }

    public enum SessionCloseType
    {
        /// <summary>The router refused the session (or the client gave up while joining).</summary>
        Abort,
        /// <summary>One side said goodbye.</summary>
        Goodbye,
        /// <summary>The connection itself ended.</summary>
        Disconnection
    }

    public class WampSessionCreatedEventArgs : EventArgs
    {
        public WampSessionCreatedEventArgs(long sessionId, WelcomeDetails welcomeDetails)
        {
            SessionId = sessionId;
            WelcomeDetails = welcomeDetails;
        }

        public long SessionId { get; }
        public WelcomeDetails WelcomeDetails { get; }
    }

    public class WampSessionCloseEventArgs : EventArgs
    {
        public WampSessionCloseEventArgs(SessionCloseType closeType, long sessionId, GoodbyeDetails details, string reason)
        {
            CloseType = closeType;
            SessionId = sessionId;
            Details = details;
            Reason = reason;
        }

        public SessionCloseType CloseType { get; }
        public long SessionId { get; }
        public GoodbyeDetails Details { get; }
        public string Reason { get; }
    }

    /// <summary>An operation needs an established session and there is none.</summary>
    public class WampSessionNotEstablishedException : Exception
    {
        public WampSessionNotEstablishedException() : base("The WAMP session is not established")
        {
        }
    }

    /// <summary>Answers the router's authentication challenge.</summary>
    public interface IWampClientAuthenticator
    {
        /// <summary>The answer to a challenge; throw <see cref="WampAuthenticationException"/> to give up.</summary>
        AuthenticationResponse Authenticate(string authmethod, ChallengeDetails extra);

        /// <summary>The methods offered to the router; null or empty when none.</summary>
        string[] AuthenticationMethods { get; }

        string AuthenticationId { get; }
    }

    /// <summary>Offers no authentication method and answers no challenge.</summary>
    public class DefaultWampClientAuthenticator : IWampClientAuthenticator
    {
        public AuthenticationResponse Authenticate(string authmethod, ChallengeDetails extra)
        {
            throw new WampAuthenticationException("This client has no authenticator for method '" + authmethod + "'", WampErrors.CannotAuthenticate);
        }

        public string[] AuthenticationMethods => null;

        public string AuthenticationId => null;
    }
}
