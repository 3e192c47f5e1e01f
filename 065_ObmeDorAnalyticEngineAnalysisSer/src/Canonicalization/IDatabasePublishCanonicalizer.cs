/*
 * A void contract that can take effect only by changing the Database it is given.
 */
using ObmeDor.AnalyticEngine.AnalysisServices.CubeModel;

namespace ObmeDor.AnalyticEngine.AnalysisServices.Canonicalization
{
    internal interface IDatabasePublishCanonicalizer
    {
        void Canonicalize(Database database);
    }
}
