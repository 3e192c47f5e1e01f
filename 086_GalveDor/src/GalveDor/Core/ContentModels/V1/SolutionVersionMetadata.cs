/*
 * V1 version metadata extended with one extra SolutionKey string.
 */
namespace GalveDor.Core.ContentModels.V1
{
    public class SolutionVersionMetadata : ContentVersionMetadata
    {
        public string SolutionKey;
    }
}
