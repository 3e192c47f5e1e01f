/*
 * Returns MeasureGroupDimension entries for one bridge MeasureGroupId and a sequence of target
 * CubeDimensionId values, as an IEnumerable.
 */
using System.Collections.Generic;
using ObmeDor.AnalyticEngine.AnalysisServices.CubeModel.Cubes;
using ObmeDor.CubeModel;

namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeGeneration.Cubes
{
    public interface IMeasureGroupManyToManyDimensionGenerator
    {
        IEnumerable<MeasureGroupDimension> Generate(MeasureGroupId bridge, IEnumerable<CubeDimensionId> targets);
    }
}
