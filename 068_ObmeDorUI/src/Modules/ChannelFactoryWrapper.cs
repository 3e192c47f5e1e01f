using System;
using Autofac.AttributeExtensions;
using Newtonsoft.Json;
using WampSharp.V2;
using Pelvazo.Wamp;

namespace ObmeDor.UI.Modules
{
	/// <summary>
	/// Each call builds a new channel, so the singleton holds no per-channel state.
	/// </summary>
	[SingleInstance(As = new[] {typeof(IChannelFactory)})]
	public class ChannelFactoryWrapper : IChannelFactory
	{
		public IWampChannel CreateJsonChannel(Uri routerUri, string realmId)
		{
			return new ChannelFactory().CreateJsonChannel(routerUri, realmId);
		}

		// The token and serializer are passed through unchanged; this overload is used when the
		// router needs authentication or custom JSON settings.
		public IWampChannel CreateJsonChannel(Uri routerUri, string realmId, string authToken, JsonSerializer serializer)
		{
			return new ChannelFactory().CreateJsonChannel(routerUri, realmId, authToken, serializer);
		}
	}
}
