namespace GarmeFen.Portal.Controls.UserControls.ModalPopups
{
    /// <summary>
    /// Base of the controls shown inside a ModalPopupContainer: Prepare receives the display
    /// arguments before the popup shows, InvokeClosed reports how it was closed.
    /// </summary>
    public abstract class ModalPopupBase : BaseControl, IModalPopupControl
    {
        public event EventHandler<ModalPopupClosedEventArgs> Closed;

        public abstract void Prepare(ModalPopupDisplayArgs displayArgs);

        public void InvokeClosed(ModalPopupClosedEventArgs args)
        {
            Closed?.Invoke(this, args);
        }

        void IModalPopupControl.EnsureChildControls()
        {
            EnsureChildControls();
        }
    }
}
