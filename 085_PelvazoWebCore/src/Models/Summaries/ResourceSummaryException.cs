/*
 * Exception for a failed resource summary; it keeps the inner exception and formats its message
 * from the resource's name, folder path and inner message.
 */
using System;
using GarmeFen.Core.Resources;
using Pelvazo.Text;

namespace Pelvazo.Web.Core.Models.Summaries
{
    public class ResourceSummaryException : Exception
    {
        public ResourceSummaryException(Resource resource, Exception innerException) 
            : base(CoreResourceText.Error_ResourceSummary.FormatWith(resource.Name.Value, resource.FolderPath, innerException.Message), innerException)
        {
        }
    }
}
