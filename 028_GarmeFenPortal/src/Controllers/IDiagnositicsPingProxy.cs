/*
 * Declares a WampSharp remote procedure whose name is the interface name plus Ping, so renaming
 * the interface changes the procedure name that callers must match.
 */
using System.Threading.Tasks;
using WampSharp.V2.Rpc;
using Pelvazo.ServiceBus.Api;

namespace GarmeFen.Portal.Controllers
{
	public interface IDiagnositicsPingProxy
	{
		[WampProcedure(nameof(IDiagnositicsPingProxy) + "Ping")]
		Task Ping();
	}
}
