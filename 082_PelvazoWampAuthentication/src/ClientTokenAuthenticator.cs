/*
 * Client side of token authentication: it advertises only the "token" method and an empty
 * authentication id, and answers a token challenge by sending the stored token as the signature.
 */
using System;
using WampSharp.V2.Authentication;
using WampSharp.V2.Client;
using WampSharp.V2.Core.Contracts;

namespace Pelvazo.Wamp.Authentication
{
    public class ClientTokenAuthenticator : IWampClientAuthenticator
    {
        public static readonly string TokenAuthMethod = "token";
        private string m_Token;

        public ClientTokenAuthenticator(string token)
        {
            m_Token = token;
        }

        public AuthenticationResponse Authenticate(string authmethod, ChallengeDetails extra)

        {
            // Any other method name, for example "ticket", throws a cannot-authenticate
            // WampAuthenticationException with the message Unknown authentication method 'ticket'.
            if (authmethod == TokenAuthMethod)
            {
                return new AuthenticationResponse() {Signature = m_Token};
            }

            throw new WampAuthenticationException("Unknown authentication method '" + authmethod + "'",
                WampErrors.CannotAuthenticate);
        }

        public string[] AuthenticationMethods => new[] {TokenAuthMethod};

        public string AuthenticationId => String.Empty;
    }
}
