/*
 * Declares a command handler that can check whether it accepts a command and can handle it.
 */
namespace Pelvazo.ServiceBus.Api
{
	public interface IBusCommandHandler<in TCommand> where TCommand : IBusCommand
	{
		bool CanHandle(TCommand command);

		void Handle(TCommand command);
	}
		
}
