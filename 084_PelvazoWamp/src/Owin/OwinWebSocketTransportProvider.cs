/*
 * Maps a web-socket WAMP transport onto an OWIN path and hands it out later; Configure has to run
 * before GetTransport.
 */
using System;
using global::Owin;
using WampSharp.Owin;
using WampSharp.V2.Authentication;
using WampSharp.V2.Binding.Transports;

namespace Pelvazo.Wamp.Owin
{
    public class OwinWebSocketTransportProvider : IOwinWebSocketTransportProvider
    {
        private OwinWebSocketTransport _transport;

        public void Configure(IAppBuilder app, string path)
        {
            app.Map(path, appBuilder => _transport = new OwinWebSocketTransport(appBuilder, (ICookieAuthenticatorFactory)null));
        }

        public IWampTransport GetTransport()
        {
            // Until Configure has created the transport, this throws instead of returning null.
            return _transport ?? throw new InvalidOperationException("OwinWebSocketTransport has not been configured");
        }
    }
}
