/*
 * V2 download payload: content and version metadata alongside the raw content bytes.
 */
namespace GalveDor.Core.ContentModels.V2
{
    public class DownloadContentVersion
    {
        public ContentMetadata ContentMetadataJson;

        public ContentVersionMetadata VersionMetadataJson;

        public byte[] Content;
    }
}
