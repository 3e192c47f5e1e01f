/*
 * Receives each IBusMessageTestEvent through OnNext.
 */
namespace GarmeFen.Portal.Controllers
{
	public interface IBusMessageTestEventObserver
	{
		void OnNext(IBusMessageTestEvent busEvent);
	}
}
