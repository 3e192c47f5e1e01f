/*
 * Copies the actions root of the existing database's cube into the cube of a copy of the new
 * database element. The element passed in stays unchanged.
 */
using System.Xml.Linq;
using ObmeDor.AnalyticEngine.AnalysisServices.AmoExtensions;
using Pelvazo.Text.Xml;

namespace ObmeDor.AnalyticEngine.AnalysisServices.Merging;

internal class ActionsXmlMerger : IDatabaseXmlMerger
{
    public XElement Merge(XElement newDatabaseXml, XElement existingDatabaseXml)
    {
        var mergedXml = new XElement(newDatabaseXml);
        var cube = mergedXml.GetCube();
        // The null-conditional passes null on when the existing database has no cube.
        cube.CloneAndAddChildIfNotNull(existingDatabaseXml.GetCube()?.GetActionsRoot());
        return mergedXml;
    }
}
