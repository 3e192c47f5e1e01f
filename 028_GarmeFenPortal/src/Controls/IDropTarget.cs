/*
 * A drop target supplies a selector for what it accepts and an event-style drop handler.
 */
namespace GarmeFen.Portal.Controls
{
	public interface IDropTarget
	{
		string AcceptSelector { get; }

		void DropHandler(object sender, DropEventArgs e);
	}
}
