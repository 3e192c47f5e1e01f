/*
 * Creates the Partition for a Core.Analytics MeasureGroup, with the cube configuration passed in
 * on each call.
 */
using ObmeDor.AnalyticEngine.AnalysisServices.CubeModel;
using ObmeDor.Core.Analytics;
using ObmeDor.Core.Analytics.CubeModel;

namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeGeneration.Cubes
{
    internal interface IPartitionGenerator
    {
        Partition Generate(MeasureGroup measureGroup, ICubeConfiguration cubeConfiguration);
    }
}
