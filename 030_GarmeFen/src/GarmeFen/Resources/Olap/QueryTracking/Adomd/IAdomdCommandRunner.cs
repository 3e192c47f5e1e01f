/*
 * A disposable runner that executes command text and returns the response as an XmlDocument.
 */
using System;
using System.Xml;

namespace GarmeFen.Resources.Olap.QueryTracking.Adomd
{
    public interface IAdomdCommandRunner : IDisposable
    {
        XmlDocument ExecuteXmlDocument(string commandText);
    }
}
