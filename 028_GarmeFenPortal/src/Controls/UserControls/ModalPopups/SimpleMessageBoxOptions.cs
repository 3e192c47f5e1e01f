/*
 * Flag values that select which buttons a simple message box offers.
 */
using System;

namespace GarmeFen.Portal.Controls.UserControls.ModalPopups
{
    [Flags]
    public enum SimpleMessageBoxOptions
    {
        None = 0,
        Yes = 1,
        No = 2,
        Cancel = 4,
        Override = 5,
        SaveAs = 6,
        Ok = 8
    }
}
