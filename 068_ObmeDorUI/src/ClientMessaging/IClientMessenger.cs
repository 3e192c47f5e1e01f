/*
 * Sends an arbitrary data object to clients under a dispatch id.
 */
namespace ObmeDor.UI.ClientMessaging {
	public interface IClientMessenger {
		void SendMessage(string dispatchId, object data);
	}
}
