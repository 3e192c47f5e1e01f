/*
 * Thrown when a resource cannot be exported in the requested format. It carries an English message
 * with the default-culture name and type name, plus a localized message naming the format and
 * resource type.
 */
using GarmeFen.Core.Localization;
using GarmeFen.Core.Resources;
using GarmeFen.Resources;
using Pelvazo.Exceptions;

namespace GarmeFen.Portal.Helpers.Attachments
{
    public class DownloadFormatNotSupportedException : LocalizedException
    {
        public DownloadFormatNotSupportedException(Resource resource, FileFormat format)
            : base(string.Format("{0} format not supported for resource {1} of type {2}", format, resource.Name.DefaultCultureValue, resource.ResourceTypeName),
                   string.Format(HelperText.Error_InvalidDownloadFormat, format.GetLocalized(), ResourceTypeManager.GetLocalizedResourceTypeName(resource.GetType())))
        {
        }
    }
}
