/*
 * Shows a simple message box for a failed resource name validation. Empty and invalid names get
 * the invalid-name title, and clashes with a folder or with another resource get the duplicate
 * title. The message text comes from the status itself.
 */
using GarmeFen.Portal.Controls.UserControls.ModalPopups;
using GarmeFen.Core.Resources;

namespace GarmeFen.Portal.Helpers
{
    public static class InvalidResourceNameHelper
    {
        public static void NotifyInvalidResourceName(object sender, NameValidateStatus status)
        {
            switch (status)
            {
                case NameValidateStatus.Empty:
                    ShowSimpleMessage(sender, ModalPopupText.Title_InvalidName, status.ToMessage());
                    break;
                case NameValidateStatus.Invalid:
                    ShowSimpleMessage(sender, ModalPopupText.Title_InvalidName, status.ToMessage());
                    break;
                case NameValidateStatus.ConflictingWithNonFolderResource:
                case NameValidateStatus.ConflictingWithFolder:
                    ShowSimpleMessage(sender, ModalPopupText.Title_DuplicateRename, status.ToMessage());
                    break;
                default:
                    // Any other status value throws, so callers must pass only one of the four
                    // failure statuses handled above.
                    throw new System.ArgumentOutOfRangeException("status", "Invalid name status");
            }
        }

        private static void ShowSimpleMessage(object sender, string title, string message)
        {
            EventManager.Current.ShowSimpleMessageBox(sender, title, message);
        }
    }
}
