/*
 * Turns a resource-content URL into a web resource. The regex takes the text after
 * "ResourceContent/Content?ResourceId=" up to the next "&" and parses it as a Guid, and the
 * resource is read through the secure resource service for the current user. Null is returned when
 * the URL doesn't match or the resource isn't a Blob.
 */
using System;
using System.Text.RegularExpressions;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.Blobs;
using GarmeFen.Core.Security;
using GarmeFen.Portal.Helpers;

namespace GarmeFen.Portal.Controllers
{
    public static class BlobContentHandler
    {
        internal static readonly Regex ContentUrlRegex =
            new Regex(@"(?<=ResourceContent/Content/?\?ResourceId=)(?<Guid>[^&]+)\.*", RegexOptions.Compiled);
        
        public static PelvazoWebResource ResourceFromUrl(string imageUrl)
        {
            var match = ContentUrlRegex.Match(imageUrl);

            if (match.Success)
            {
                var resourceId = new Guid(match.Value);
                if (SecureResourceService.Static.GetResourceForRead(resourceId, User.CurrentUser) is Blob blob)
                    return new PelvazoWebResource(blob.MimeType, blob.TransformToArray());
            }

            return null;
        }
    }
}
