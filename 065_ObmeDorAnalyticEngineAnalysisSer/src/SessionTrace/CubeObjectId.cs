/*
 * A string id typed as the friendly-name lookup key.
 */
using Pelvazo.Primitives;

namespace ObmeDor.AnalyticEngine.AnalysisServices.SessionTrace
{
    public class CubeObjectId : TypedString
    {
        public CubeObjectId(string value) : base(value)
        {
        }
    }
}
