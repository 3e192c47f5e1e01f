/*
 * Two entry points turn either a CColumnMeasure or a CountMeasure into the same Measure output
 * type.
 */
using ObmeDor.AnalyticEngine.AnalysisServices.CubeModel.Cubes;
using ObmeDor.CubeModel;

namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeGeneration.Cubes
{
    internal interface IMeasureGenerator
    {
        Measure GenerateColumnMeasure(CColumnMeasure measure);
        Measure GenerateCountMeasure(CountMeasure measure);
    }
}
