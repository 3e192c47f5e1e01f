/*
 * Turns one input-side CubeDimension straight into a MeasureGroupDimension, with no relationship
 * or pipeline input.
 */
using ObmeDor.AnalyticEngine.AnalysisServices.CubeModel.Cubes;

namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeGeneration.Cubes
{
    internal interface IMeasureGroupDegenerateDimensionGenerator
    {
        MeasureGroupDimension Generate(ObmeDor.CubeModel.CubeDimension cubeDimension);
    }
}
