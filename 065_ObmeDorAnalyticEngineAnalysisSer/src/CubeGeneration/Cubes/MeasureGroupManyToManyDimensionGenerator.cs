/*
 * Produces many-to-many measure group dimensions that join one bridge measure group to each target
 * cube dimension, with both ids sanitized by the shared identifiers generator.
 */
using System.Collections.Generic;
using System.Linq;
using ObmeDor.AnalyticEngine.AnalysisServices.CubeModel.Cubes;
using ObmeDor.CubeModel;


namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeGeneration.Cubes
{
    public class MeasureGroupManyToManyDimensionGenerator : IMeasureGroupManyToManyDimensionGenerator
    {
        readonly IAnalysisServicesCubeIdentifiersGenerator m_IdentifiersGenerator;

        public MeasureGroupManyToManyDimensionGenerator(IAnalysisServicesCubeIdentifiersGenerator identifiersGenerator)
        {
            m_IdentifiersGenerator = identifiersGenerator;
        }

        public IEnumerable<MeasureGroupDimension> Generate(MeasureGroupId bridge, IEnumerable<CubeDimensionId> targets)
        {
            // The result is lazy: nothing is sanitized until the caller enumerates it, and each
            // enumeration builds new objects. There is one entry per target, and all of them point
            // at the same bridge.
            return targets.Select(target => GenerateSingle(bridge, target));
        }

        private MeasureGroupDimension GenerateSingle(MeasureGroupId bridge, CubeDimensionId target)
        {
            return new MeasureGroupDimension
            {
                MeasureGroupDimensionType = MeasureGroupDimensionType.ManyToManyMeasureGroupDimension,
                CubeDimensionId = m_IdentifiersGenerator.SanitizeCubeDimensionId(target),
                MeasureGroupId = m_IdentifiersGenerator.SanitizeMeasureGroupId(bridge)
            };
        }
    }
}
