/*
 * Builds the user-facing message shown when printing a resource fails.
 */
using GarmeFen.Core.Resources;
using GarmeFen.Portal.Pages;
using Pelvazo.Helpers;
using Pelvazo.Text;

namespace GarmeFen.Portal.Printing
{
    public static class PrintHelper
    {
        public static string GenerateErrorMessageForResource(Resource resource)
        {
            // Null or NullResource input gets the generic message. Otherwise the message names the
            // localized resource type and the HTML-escaped resource name.
            if (resource != null && !(resource is NullResource))
                return PageText.Message_ResourcePrintFailure.FormatWith(
                        ResourceTypeManager.GetLocalizedResourceTypeName(resource.GetType()),
                        JavaScriptHelper.EscapeForHtml(resource.Name.Value)
                        );

            return PageText.Message_GenericPrintFail;
        }
    }
}
