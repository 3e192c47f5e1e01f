/*
 * Turns a resource reference and an already localized error into a failed-to-load message. A null
 * reference gets the generic message around the error text. Otherwise the title joins the
 * localized type name and the folder-qualified name, and the detail is a NullResource's
 * description when one exists, else the given error. An empty title falls back to the generic
 * message.
 */
using GarmeFen.Core.Resources;
using GarmeFen.Portal.Controls.UserControls;
using Pelvazo.Collections;
using Pelvazo.Helpers;
using Pelvazo.Text;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls
{
    public class ErrorMessageBuilder
    {
        public string Build( IResourceReference resourceReference, string localizedError )
        {
            if( resourceReference == null )
            {
                return UserControlText.Message_GenericFailedToLoadResource.FormatWith( localizedError );
            }

            string resourceName = GetResourceName(resourceReference);
            string resourceTypeName = GetResourceTypeName(resourceReference);
            string errorTitle = GetErrorTitle(resourceTypeName, resourceName);
            string errorDetail = GetNullResourceDescription(resourceReference) ?? localizedError;

            // Only the title is HTML-escaped before formatting.
            return errorTitle.IsNotEmpty()
                ? UserControlText.Message_FailedToLoadResource.FormatWith(errorTitle.EscapeForHtml(), errorDetail)
                : UserControlText.Message_GenericFailedToLoadResource.FormatWith(errorDetail);
        }

        private static string GetResourceName( IResourceReference resourceReference )
        {
            // Folder "Sales" and name "Q1" give "Sales\Q1", and no folder gives just "Q1". A null
            // Name with a folder still yields "Sales\".
            return resourceReference.FolderPath.IsNotEmpty()
                    ? resourceReference.FolderPath + "\\" + resourceReference.Name?.Value
                    : resourceReference.Name?.Value;
        }

        private static string GetResourceTypeName( IResourceReference resourceReference )
        {
            return !resourceReference.ResourceTypeName.IsNotEmpty()
                    ? null
                    : ResourceTypeManager.GetLocalizedResourceTypeName( resourceReference.ResourceTypeName );
        }
        private static string GetErrorTitle( params string[] items )
        {
            // Null or empty parts are dropped, so type "Report" and name "Sales\Q1" give "Report -
            // Sales\Q1", while a missing type leaves just the name.
            return items.NotNullOrEmpty().Join( " - " );
        }

        private static string GetNullResourceDescription( IResourceReference resourceReference )
        {
            // Only a usable reference whose read resource is a NullResource supplies its own
            // description. Null here makes Build use the caller's error text.
            return resourceReference.IsUsable && resourceReference.ResourceForRead is NullResource
                    ? resourceReference.ResourceForRead.Description.Value
                    : null;
        }
    }
}
