/*
 * Groups a content description with the minimal records of all its versions, without full
 * per-version details.
 */
using System.Collections.Generic;

namespace GalveDor.Core.ContentModels.V2
{
    public class ContentWithAllVersionsMetadata 
    {
        public ContentMetadata ContentMetadata;

        public IEnumerable<ContentVersionNumberMetadata> Versions;
    }
}
