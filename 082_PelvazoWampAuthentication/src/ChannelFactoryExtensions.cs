/*
 * Adds a fluent channel-building step that plugs in a ClientTokenAuthenticator, so the client
 * answers the router's token challenge with the given token.
 */
using WampSharp.V2.Fluent;
using static WampSharp.V2.Fluent.ChannelFactorySyntax;

namespace Pelvazo.Wamp.Authentication
{
  public static class ChannelFactoryExtensions
    {
        public static IAuthenticationSyntax AuthenticateWithToken(this ISerializationSyntax serializationSyntax,
            string authenticationToken)
        {
            return serializationSyntax.Authenticator(new ClientTokenAuthenticator(authenticationToken));
        }
    }
}
