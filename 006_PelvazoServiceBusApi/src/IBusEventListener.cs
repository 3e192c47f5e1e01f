/*
 * Declares a listener that receives bus events of one type and returns nothing.
 */
namespace Pelvazo.ServiceBus.Api
{
	public interface IBusEventListener<in TEvent>
		where TEvent : IBusEvent
	{
		void Handle(TEvent busEvent);

	}
}
