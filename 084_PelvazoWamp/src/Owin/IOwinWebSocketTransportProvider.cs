using Owin;
using WampSharp.V2.Binding.Transports;

namespace Pelvazo.Wamp.Owin
{
    /// <summary>
    /// A provider that will configure the OWIN Web-Socket transport for an application.
    /// The provider can then be queried for the transport.
    /// </summary>
    public interface IOwinWebSocketTransportProvider
    {
        /// <summary>
        /// Configures the transport and maps it to a path on the underlying HTTP listener.
        /// </summary>
        /// <param name="app">The app builder.</param>
        /// <param name="path">The path to map this web-socket transport to.</param>
        void Configure(IAppBuilder app, string path);

        /// <summary>
        /// Gets the configured transport.
        /// </summary>
        IWampTransport GetTransport();
    }
}
