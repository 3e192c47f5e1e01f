/*
 * Lets a control be asked to save and then close.
 */
namespace GarmeFen.Portal.Controls.UserControls
{
	public interface ICanBeSavedControl
	{
		void RequestSaveAndClose();
	}
}
