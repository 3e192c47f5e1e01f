/*
 * Supplies HttpClient instances through CreateClient for heartbeat use.
 */
using System.Net.Http;

namespace GarmeFen.Portal.Controllers
{
	public interface IHeartbeatHttpClientFactory
	{
		HttpClient CreateClient();
	}
}
