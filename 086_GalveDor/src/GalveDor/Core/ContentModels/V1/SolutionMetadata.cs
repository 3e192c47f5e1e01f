/*
 * V1 content metadata extended with one extra SolutionKey string.
 */
namespace GalveDor.Core.ContentModels.V1
{
    public class SolutionMetadata : ContentMetadata
    {
        public string SolutionKey;
    }
}
