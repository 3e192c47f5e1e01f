/*
 * Copies the existing database's mining structures root onto a copy of the new database element.
 * The element passed in is left unmodified.
 */
using System.Xml.Linq;
using ObmeDor.AnalyticEngine.AnalysisServices.AmoExtensions;
using Pelvazo.Text.Xml;

namespace ObmeDor.AnalyticEngine.AnalysisServices.Merging;

internal class MiningStructuresXmlMerger : IDatabaseXmlMerger
{
    public XElement Merge(XElement newDatabaseXml, XElement existingDatabaseXml)
    {
        var mergedXml = new XElement(newDatabaseXml);
        mergedXml.CloneAndAddChildIfNotNull(existingDatabaseXml.GetMiningStructuresRoot());
        return mergedXml;
    }
}
