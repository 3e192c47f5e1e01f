/*
 * Internal contract that merges new and existing database XML into one XElement.
 */
using System.Xml.Linq;

namespace ObmeDor.AnalyticEngine.AnalysisServices.Merging
{
    internal interface IDatabaseXmlMerger
    {
        XElement Merge(
            XElement newDatabaseXml,
            XElement existingDatabaseXml);
    }
}
