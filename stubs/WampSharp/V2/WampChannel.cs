// Part of the WampSharp stand-in (not served here): a client's channel to one realm, over a client
// connection of any transport.
using System.Threading.Tasks;
using WampSharp.Core.Listener;
using WampSharp.V2.Binding;
using WampSharp.V2.Client;
using WampSharp.V2.Core.Contracts;

namespace WampSharp.V2
{
    public class WampChannel : IWampChannel
    {
        private readonly WampClientSession _session;

        public WampChannel(string realm, IControlledWampConnection connection, IWampBinding binding, IWampClientAuthenticator authenticator)
        {
            _session = new WampClientSession(realm, connection, binding, authenticator);
        }

        public IWampRealmProxy RealmProxy => _session;

        public Task Open() => _session.Open();

        public void Close() => _session.Close();

        public Task<GoodbyeMessage> Close(string reason, GoodbyeDetails details) => _session.Close(reason, details);
    }

    public class WampChannelFactory
    {
        public IWampChannel CreateChannel(string realm, IControlledWampConnection connection, IWampBinding binding) =>
            CreateChannel(realm, connection, binding, new DefaultWampClientAuthenticator());

        public IWampChannel CreateChannel(string realm, IControlledWampConnection connection, IWampBinding binding, IWampClientAuthenticator authenticator) =>
            new WampChannel(realm, connection, binding, authenticator);
    }
}
