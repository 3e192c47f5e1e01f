/*
 * Thrown when the user lacks the permission an export format requires. An English message names
 * the format, and the localized message is passed to the base constructor in both of its remaining
 * arguments.
 */
using GarmeFen.Core.Localization;
using GarmeFen.Core.Security;
using GarmeFen.Resources;
using Pelvazo.Exceptions;

namespace GarmeFen.Portal.Helpers.Attachments
{
    public class InsufficientPermissionToDownloadAsFileFormatException : LocalizedException
    {
        public InsufficientPermissionToDownloadAsFileFormatException(FileFormat fileFormat)
                : base(string.Format("User cannot download {0} format", fileFormat), ErrorMessage(fileFormat), ErrorMessage(fileFormat))
            {
            }

            /// <summary>
            /// Fills the localized template with the format's localized name.
            /// </summary>
            private static string ErrorMessage(FileFormat fileFormat)
            {
                return string.Format(SecurityText.Message_InsufficientPermissionToDownloadAsFileFormat, fileFormat.GetLocalized());
            }
    }
}
