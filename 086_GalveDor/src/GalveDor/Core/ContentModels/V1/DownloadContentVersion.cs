namespace GalveDor.Core.ContentModels.V1
{
    public class DownloadContentVersion
    {
        public SolutionVersionMetadata Metadata;

        /// <summary>
        /// Raw package bytes.
        /// </summary>
        public byte[] Content; //solution pelvazo ppkg file
    }
}
