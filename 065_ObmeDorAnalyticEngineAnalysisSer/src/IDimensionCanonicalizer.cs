/*
 * Rewrites a dimension XML element in place into its form for comparison.
 */
using System.Xml.Linq;

namespace ObmeDor.AnalyticEngine.AnalysisServices
{
    public interface IDimensionCanonicalizer
    {
        void PutInComparisonForm(XElement element);
    }
}
