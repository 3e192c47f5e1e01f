/*
 * Exposes one asynchronous Refresh with no arguments. Callers await the returned Task to observe
 * completion or failure.
 */
using System.Threading.Tasks;

namespace GarmeFen.Portal.Controllers;

public interface IAllAnalyticsQueryCubeObjectsRefresher
{
	Task Refresh();
}
