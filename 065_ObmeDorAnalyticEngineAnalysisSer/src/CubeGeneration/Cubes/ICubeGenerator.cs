/*
 * Builds a whole Cube from a read-only model, its ModelSecurity and the cube configuration, all
 * passed in on each call.
 */
using ObmeDor.AnalyticEngine.AnalysisServices.CubeModel.Cubes;
using ObmeDor.Core.Analytics;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.Security;

namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeGeneration.Cubes
{
    internal interface ICubeGenerator
    {
        Cube Generate(IReadOnlyModel model, ModelSecurity security, ICubeConfiguration cubeConfiguration);
    }
}
