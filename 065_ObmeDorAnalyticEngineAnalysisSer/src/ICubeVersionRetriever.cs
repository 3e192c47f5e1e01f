/*
 * Reads a CubeVersion value from an AMO database.
 */
using Microsoft.AnalysisServices;
using ObmeDor.Core.Cube;

namespace ObmeDor.AnalyticEngine.AnalysisServices
{
    public interface ICubeVersionRetriever
    {
        CubeVersion RetrieveCubeVersion(Database database);
    }
}
