/*
 * Subclasses implement SendMessage and use BuildMessage to pair a payload with its dispatch id.
 */
using Pelvazo.Web.Core;

namespace ObmeDor.UI.ClientMessaging;

public abstract class ClientMessenger : IClientMessenger
{
	public abstract void SendMessage(string dispatchId, object data);

	protected static DispatchMessage BuildMessage(object data, string dispatchId) => new() {Data = data, DispatchId = dispatchId};
}
