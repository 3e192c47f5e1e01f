/*
 * Each call to the getter builds a fresh capabilities object, which always reports composite keys
 * as supported.
 */
using ObmeDor.Core.Analytics;

namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeGeneration
{
    public class AnalysisServicesCubeCompositeKeyCapabilitiesProvider :
        ICubeCompositeKeyCapabilitiesProvider
    {
        public ICubeCompositeKeyCapabilities GetCubeCompositeKeyCapabilities()
        {
            return new AnalysisServicesCubeCompositeKeyCapabilities();
        }
    }
}
