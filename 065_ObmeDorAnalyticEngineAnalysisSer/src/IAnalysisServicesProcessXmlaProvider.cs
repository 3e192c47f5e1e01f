/*
 * Returns the XMLA text that processes one AMO major object with the given process type.
 */
using Microsoft.AnalysisServices;

namespace ObmeDor.AnalyticEngine.AnalysisServices
{
    public interface IAnalysisServicesProcessXmlaProvider
    {
        string GetProcessXmla(IMajorObject cubeObject, ProcessType processType);
    }
}
