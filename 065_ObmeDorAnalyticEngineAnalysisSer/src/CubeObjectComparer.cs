/*
 * Reports a change whenever the two elements serialize to different text with formatting kept.
 * Differences in order or whitespace therefore count, which is what the canonicalizers strip out.
 */
namespace ObmeDor.AnalyticEngine.AnalysisServices;

using System.Xml.Linq;

internal class CubeObjectComparer : ICubeObjectComparer
{
    public bool HasChanges(XElement newElement, XElement existingElement)
    {
        return CompareElements(newElement, existingElement);
    }

    private static bool CompareElements(XElement newElement, XElement existingElement)
    {
        var newVersion = newElement.ToString(SaveOptions.None);
        var existingVersion = existingElement.ToString(SaveOptions.None);
        return newVersion != existingVersion;
    }
}
