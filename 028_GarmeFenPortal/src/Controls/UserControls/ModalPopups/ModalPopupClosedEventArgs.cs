using System;

namespace GarmeFen.Portal.Controls.UserControls.ModalPopups
{
    /// <summary>
    /// Raised when a modal popup closes; Action names the button or choice that closed it.
    /// </summary>
    public class ModalPopupClosedEventArgs : EventArgs
    {
        public string Action { get; set; }

        /// <summary>Closed with no particular action (ContentDisplayPopup's OK).</summary>
        public new static readonly ModalPopupClosedEventArgs Empty = new ModalPopupClosedEventArgs();

        public static class CommonActions
        {
            public const string Cancel = "Cancel";
        }
    }
}
