/*
 * Produces the message shown when printing fails. When a real resource is known, the text includes
 * its localized type name and its HTML-escaped name; a null or NullResource gives the generic
 * failure text.
 */
using GarmeFen.Core.Resources;
using GarmeFen.Portal.Pages;
using Pelvazo.Helpers;
using Pelvazo.Text;

namespace GarmeFen.Portal.Printing
{
    public class ErrorDetailsBuilder : IErrorDetailsBuilder
    {
        private Resource resource;

        public ErrorDetailsBuilder(Resource resource)
        {
            this.resource = resource;
        }
        public string GetErrorMessage()
        {
            if (resource != null && !(resource is NullResource))
            {
                // The name is escaped because it is placed into HTML.
                return PageText.Message_ResourcePrintFailure.FormatWith(ResourceTypeManager.GetLocalizedResourceTypeName(resource.GetType()), JavaScriptHelper.EscapeForHtml(resource.Name.Value));
            }

            return PageText.Message_GenericPrintFail;
        }
    }
}
