/*
 * A void contract for a Cubes-namespace MeasureGroup; its only effect can be changes made to that
 * object.
 */
using ObmeDor.AnalyticEngine.AnalysisServices.CubeModel.Cubes;

namespace ObmeDor.AnalyticEngine.AnalysisServices.Canonicalization
{
    internal interface IMeasureGroupPublishCanonicalizer
    {
        void Canonicalize(MeasureGroup measureGroup);
    }
}
