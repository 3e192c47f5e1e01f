// Part of the WampSharp stand-in (not served here): the router's session authentication. The host asks
// its factory for an authenticator per joining client, challenges the client with the authenticator's
// method, passes the answer to it and, once it is authenticated, checks each action with its authorizer.
using WampSharp.V2.Core.Contracts;

namespace WampSharp.V2.Authentication
{
    /// <summary>What the router knows of a client that asks to join a realm.</summary>
    public class WampPendingClientDetails
    {
        public string Realm { get; set; }
        public HelloDetails HelloDetails { get; set; }
    }

    public interface IWampSessionAuthenticatorFactory
    {
        /// <summary>
        /// The authenticator of one joining client; throwing <see cref="WampAuthenticationException"/>
        /// refuses the client.
        /// </summary>
        IWampSessionAuthenticator GetSessionAuthenticator(WampPendingClientDetails details, IWampSessionAuthenticator transportAuthenticator);
    }

    public interface IWampSessionAuthenticator
    {
        /// <summary>True once the client may join; a client already authenticated is welcomed without a challenge.</summary>
        bool IsAuthenticated { get; }
        string AuthenticationId { get; }
        /// <summary>The method the client is challenged with.</summary>
        string AuthenticationMethod { get; }
        ChallengeDetails ChallengeDetails { get; }
        /// <summary>Checks the client's answer to the challenge.</summary>
        void Authenticate(string signature, AuthenticateExtraData extra);
        WelcomeDetails WelcomeDetails { get; }
        /// <summary>Read once the session is authenticated.</summary>
        IWampAuthorizer Authorizer { get; }
    }

    public abstract class WampSessionAuthenticator : IWampSessionAuthenticator
    {
        public abstract bool IsAuthenticated { get; }
        public abstract string AuthenticationId { get; }
        public abstract string AuthenticationMethod { get; }
        public ChallengeDetails ChallengeDetails { get; protected set; } = new ChallengeDetails();
        public abstract void Authenticate(string signature, AuthenticateExtraData extra);
        public WelcomeDetails WelcomeDetails { get; protected set; }
        public abstract IWampAuthorizer Authorizer { get; }
    }

    /// <summary>Rights of an authenticated session, asked by the router before each action.</summary>
    public interface IWampAuthorizer
    {
        bool CanRegister(RegisterOptions options, string procedure);
        bool CanCall(CallOptions options, string procedure);
        bool CanPublish(PublishOptions options, string topicUri);
        bool CanSubscribe(SubscribeOptions options, string topicUri);
    }

    /// <summary>
    /// Authenticates WebSocket clients by their cookies. The code base hands the OWIN transport none, so
    /// this stand-in declares no members and the OWIN transport authenticates through the host's session
    /// authenticator factory alone.
    /// </summary>
    public interface ICookieAuthenticatorFactory
    {
    }
}
