/*
 * Turns a Core.Analytics MeasureGroup into the Cubes type of the same name, using the cube
 * dimension list and the cube configuration as context.
 */
using System.Collections.Generic;
using ObmeDor.AnalyticEngine.AnalysisServices.CubeModel.Cubes;
using ObmeDor.Core.Analytics;

namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeGeneration.Cubes
{
    internal interface IMeasureGroupGenerator
    {
        MeasureGroup Generate(ObmeDor.Core.Analytics.CubeModel.MeasureGroup measureGroup, IReadOnlyList<ObmeDor.CubeModel.CubeDimension> cubeDimensions, ICubeConfiguration cubeConfiguration);
    }
}
