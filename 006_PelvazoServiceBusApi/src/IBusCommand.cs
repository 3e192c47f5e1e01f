namespace Pelvazo.ServiceBus.Api
{
	/// <summary>
	/// Marks a message that is sent to the handlers of its type to be carried out.
	/// </summary>
	public interface IBusCommand
	{
	}
}
