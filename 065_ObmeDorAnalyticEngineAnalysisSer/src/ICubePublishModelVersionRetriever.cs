/*
 * Reports whether the cube held in an AMO database is out of date.
 */
using Microsoft.AnalysisServices;

namespace ObmeDor.AnalyticEngine.AnalysisServices
{
    public interface ICubePublishModelVersionRetriever
    {
        bool IsCubeOutOfDate(Database database);
    }
}
