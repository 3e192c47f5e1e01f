/*
 * Localized exception that pairs a fixed English message with the WebCoreText localized message
 * and takes no arguments.
 */
using Pelvazo.Exceptions;
using Pelvazo.Localization;

namespace Pelvazo.Web.Core.Resources
{
    class OrganizationNotSpecifiedException : LocalizedException
    {
        public OrganizationNotSpecifiedException()
            : base(
                "Organization not specified",
                WebCoreText.Message_OrganizationNotSpecified
                )
        { }
    }
}
