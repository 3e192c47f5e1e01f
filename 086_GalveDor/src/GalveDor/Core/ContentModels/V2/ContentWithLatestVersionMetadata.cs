/*
 * Groups a content description with the full metadata of its latest version.
 */
namespace GalveDor.Core.ContentModels.V2
{
    public class ContentWithLatestVersionMetadata
    {
        public ContentMetadata ContentMetadata;

        public ContentVersionMetadata LatestVersionMetadata;
    }
}
