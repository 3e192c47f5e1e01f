using System;
using GarmeFen.Core.Resources;

namespace GarmeFen.Portal.Controls.UserControls.ModalPopups
{
    /// <summary>
    /// What the email popup (EmailPopup.ascx) is shown with: the printable resource to send.
    /// </summary>
    [Serializable]
    public class EmailPopupDisplayArgs : ModalPopupDisplayArgs
    {
        public EmailPopupDisplayArgs(IResourceReference resourceReference)
        {
            ResourceReference = resourceReference;
        }

        public IResourceReference ResourceReference { get; }
    }
}
