/*
 * Pairs a V2 content description with the full metadata of one version.
 */
namespace GalveDor.Core.ContentModels.V2
{
    public class ContentVersionInfo
    {
        public ContentMetadata ContentMetadata;

        public ContentVersionMetadata VersionMetadata;
    }
}
