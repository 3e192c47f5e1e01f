/*
 * Extra MIME mappings for HTML, JavaScript and CSS, registered under IHasMimeTypeMappings. They
 * are tied to no Blob type, so SupportedBlobs never sees them.
 */
using System.Collections.Generic;
using Autofac.AttributeExtensions;

namespace GarmeFen.Core.Resources.Blobs
{
    [SingleInstance(As = new[] { typeof(IHasMimeTypeMappings) })]
    public class WebMimeTypeMappings : IHasMimeTypeMappings
    {
        // The iterator yields new mapping objects each time it is enumerated.
        public IEnumerable<MimeTypeMapping> GetMappings()
        {
            yield return new MimeTypeMapping(".html", "text/html");
            yield return new MimeTypeMapping(".js", "application/javascript");
            yield return new MimeTypeMapping(".css", "text/css");
        }
    }
}
