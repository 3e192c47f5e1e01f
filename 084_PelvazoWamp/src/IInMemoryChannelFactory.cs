using WampSharp.V2;

namespace Pelvazo.Wamp
{
    /// <summary>
    /// Creates client channels that connect to the router through in-process transport instead of a
    /// network socket.
    /// </summary>
    public interface IInMemoryChannelFactory
    {
        /// <summary>
        /// Factory method for creating in-memory based WampChannels.
        /// </summary>
        /// <param name="realmId">The name of the realm where these channels exist.</param>
        IWampChannel CreateChannel(string realmId);

        /// <summary>
        /// Factory method for creating in-memory based WampChannels with authentication tokens.
        /// </summary>
        /// <param name="realmId">The name of the realm where these channels exist.</param>
        /// <param name="authToken">An auth-token which will be used to authenticate the channel.</param>
        IWampChannel CreateChannel(string realmId, string authToken);
    }
}
