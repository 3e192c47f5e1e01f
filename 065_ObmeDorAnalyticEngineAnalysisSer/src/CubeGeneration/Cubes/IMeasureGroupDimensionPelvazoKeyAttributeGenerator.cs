/*
 * Has the same signature as IMeasureGroupDimensionAttributeGenerator, but its parameter is named
 * as the dimension key attribute.
 */
using ObmeDor.AnalyticEngine.AnalysisServices.CubeModel.Cubes;
using ObmeDor.CubeModel;

namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeGeneration.Cubes
{
    internal interface IMeasureGroupDimensionPelvazoKeyAttributeGenerator
    {
        MeasureGroupAttribute Generate(DimensionAttribute dimensionKeyAttribute);
    }
}
