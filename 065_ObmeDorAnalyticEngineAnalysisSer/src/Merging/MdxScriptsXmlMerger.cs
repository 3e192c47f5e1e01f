/*
 * Copies the MDX scripts root of the existing cube into the cube of a copy of the new database
 * element. Null-conditional access passes null when the existing database has no cube.
 */
using System.Xml.Linq;
using ObmeDor.AnalyticEngine.AnalysisServices.AmoExtensions;
using Pelvazo.Text.Xml;

namespace ObmeDor.AnalyticEngine.AnalysisServices.Merging;

internal class MdxScriptsXmlMerger : IDatabaseXmlMerger
{
    public XElement Merge(XElement newDatabaseXml, XElement existingDatabaseXml)
    {
        var mergedXml = new XElement(newDatabaseXml);
        var cube = mergedXml.GetCube();
        cube.CloneAndAddChildIfNotNull(existingDatabaseXml.GetCube()?.GetMdxScriptsRoot());
        return mergedXml;
    }
}
