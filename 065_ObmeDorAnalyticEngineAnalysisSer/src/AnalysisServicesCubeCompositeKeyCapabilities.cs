/*
 * Answers the composite-key capability query with a fixed true, whatever the cube.
 */
using ObmeDor.Core.Analytics;

namespace ObmeDor.AnalyticEngine.AnalysisServices
{
    public class AnalysisServicesCubeCompositeKeyCapabilities :
        ICubeCompositeKeyCapabilities
    {
        public bool SupportsCompositeKeys => true;
    }
}
