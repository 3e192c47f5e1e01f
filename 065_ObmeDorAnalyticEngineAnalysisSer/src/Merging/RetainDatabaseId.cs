/*
 * Sets the ID of a copy of the new database element to the existing database's ID. Neither lookup
 * is null-checked, so both elements need an ID.
 */
using System.Xml.Linq;
using ObmeDor.AnalyticEngine.AnalysisServices.AmoExtensions;

namespace ObmeDor.AnalyticEngine.AnalysisServices.Merging;

internal class RetainDatabaseId : IDatabaseXmlMerger
{
    public XElement Merge(XElement newDatabaseXml, XElement existingDatabaseXml)
    {
        var mergedXml = new XElement(newDatabaseXml);
        var databaseId = existingDatabaseXml.GetId().Value;
        mergedXml.GetId().Value = databaseId;
        return mergedXml;
    }
}
