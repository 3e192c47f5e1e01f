/*
 * Canonicalize returns void, so an implementation can only act by changing the Cube it is given.
 */
using ObmeDor.AnalyticEngine.AnalysisServices.CubeModel.Cubes;

namespace ObmeDor.AnalyticEngine.AnalysisServices.Canonicalization
{
    internal interface ICubePublishCanonicalizer
    {
        void Canonicalize(Cube cube);
    }
}
