/*
 * Maps one unescaped name to its escaped string, one name per call.
 */
namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeGeneration
{
    internal interface IXsdEscaper
    {
        string Escape(string unescapedName);
    }
}
