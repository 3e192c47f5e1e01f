/*
 * Takes no parameters, so the ErrorConfiguration can depend only on the implementing instance.
 */
using ObmeDor.AnalyticEngine.AnalysisServices.CubeModel;

namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeGeneration
{
    internal interface IErrorConfigurationGenerator
    {
        ErrorConfiguration Generate();
    }
}
