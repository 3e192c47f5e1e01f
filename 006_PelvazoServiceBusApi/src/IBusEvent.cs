namespace Pelvazo.ServiceBus.Api
{
	/// <summary>
	/// Marks a message that is broadcast to every listener of its type; nothing is returned.
	/// </summary>
	public interface IBusEvent
	{
	}
}
