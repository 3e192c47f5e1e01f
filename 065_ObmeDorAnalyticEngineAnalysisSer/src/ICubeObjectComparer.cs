/*
 * Reports whether a new cube object's XML differs from the existing one.
 */
using System.Xml.Linq;

namespace ObmeDor.AnalyticEngine.AnalysisServices
{
    public interface ICubeObjectComparer
    {
        bool HasChanges(XElement newElement, XElement existingElement);
    }
}
