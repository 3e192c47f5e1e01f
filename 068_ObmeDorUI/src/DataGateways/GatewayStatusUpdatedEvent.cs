/*
 * A client event that carries a gateway status model and is also used from TypeScript.
 */
using Pelvazo.Attributes;
using ObmeDor.UI.Controllers.Helper;
using Pelvazo.Web.Core.Api;

namespace ObmeDor.UI.DataGateways {
	[UsedInTypeScript]
	public class GatewayStatusUpdatedEvent : IClientEvent {
		public GatewayStatusModel StatusModel { get; set; }
	}
}
