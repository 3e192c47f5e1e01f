/*
 * Contract for a modal popup control: Prepare takes display arguments, InvokeClosed raises the
 * Closed event with closing arguments, and EnsureChildControls builds its child controls.
 */
using System;

namespace GarmeFen.Portal.Controls.UserControls.ModalPopups
{
    public interface IModalPopupControl
    {
        void Prepare(ModalPopupDisplayArgs displayArgs);

        event EventHandler<ModalPopupClosedEventArgs> Closed;

        void InvokeClosed(ModalPopupClosedEventArgs args);

        void EnsureChildControls();
    }
}
