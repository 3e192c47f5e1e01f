/*
 * Creates the Binding for a single CColumn and returns it to the caller.
 */
using ObmeDor.AnalyticEngine.AnalysisServices.CubeModel;
using ObmeDor.CubeModel;

namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeGeneration
{
    public interface IColumnSourceGenerator
    {
        Binding Generate(CColumn column);
    }
}
