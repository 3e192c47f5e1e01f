/*
 * Merges a new XMLA string with an existing one into one string.
 */
namespace ObmeDor.AnalyticEngine.AnalysisServices.Merging
{
    public interface IAnalysisServicesXmlaMerger
    {
        string Merge(string newXmla, string existingXmla);
    }
}
