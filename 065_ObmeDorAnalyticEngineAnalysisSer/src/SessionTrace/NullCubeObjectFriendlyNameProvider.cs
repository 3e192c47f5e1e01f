/*
 * Name provider that resolves nothing, so trace messages carry no pipeline name tag.
 */
namespace ObmeDor.AnalyticEngine.AnalysisServices.SessionTrace
{
    internal class NullCubeObjectFriendlyNameProvider : ICubeObjectFriendlyNameProvider
    {
        public string GetFriendlyNameFromObjectPath(string cubeObjectPath)
        {
            // No pipeline names generated
            return null;
        }
    }
}
