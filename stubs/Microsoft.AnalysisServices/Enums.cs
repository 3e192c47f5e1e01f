// Stand-in for Microsoft.AnalysisServices (AMO, not served), written from this code base's callers: how the server
// is asked to process an object.
namespace Microsoft.AnalysisServices
{
    public enum ProcessType
    {
        ProcessFull = 0,
        ProcessAdd = 1,
        ProcessUpdate = 2,
        ProcessDefault = 5,
    }
}
