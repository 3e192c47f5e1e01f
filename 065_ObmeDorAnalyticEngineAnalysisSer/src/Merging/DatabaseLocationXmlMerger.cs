/*
 * Copies the existing database's storage location element onto a copy of the new database element.
 * The new element passed in stays unmodified.
 */
using System.Xml.Linq;
using ObmeDor.AnalyticEngine.AnalysisServices.AmoExtensions;
using Pelvazo.Text.Xml;

namespace ObmeDor.AnalyticEngine.AnalysisServices.Merging;

internal class DatabaseLocationXmlMerger : IDatabaseXmlMerger
{
    public XElement Merge(XElement newDatabaseXml, XElement existingDatabaseXml)
    {
        var mergedXml = new XElement(newDatabaseXml);
        mergedXml.CloneAndAddChildIfNotNull(existingDatabaseXml.GetDbStorageLocation());
        return mergedXml;
    }
}
