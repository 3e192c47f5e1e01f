/*
 * Runs a command text synchronously on the calling thread and returns its XML result as an
 * XmlDocument, with no tracking and no cancellation. It uses the same SafeAdomdCommandRunner and
 * can-query cache as the tracked runner, and its Dispose does nothing.
 */
using Microsoft.AnalysisServices.AdomdClient;
using System.Xml;
using GarmeFen.Core.Caching;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Resources.Olap.Connection.Adomd;
using GarmeFen.Resources.Query;
using Pelvazo.Olap.Adomd;
using Pelvazo.Query.Connections;

namespace GarmeFen.Resources.Olap.QueryTracking.Adomd;

public class UntrackedAdomdRunner : IAdomdCommandRunner, IDisposable
{
    private ICubeConnectionInfo headers;
    private ICanQueryCache _canQueryCache;

    public UntrackedAdomdRunner(
        ICubeConnectionInfo cubeConnectionInfo,
        ICanQueryCache canQueryCache)
    {
        headers = cubeConnectionInfo;
        _canQueryCache = canQueryCache;
    }

    public XmlDocument ExecuteXmlDocument(string commandText)
    {
        var xmlDocument = new XmlDocument();

        SafeAdomdCommandRunner.Run(headers, connection =>
        {
            var command = connection.CreateCommand();
            command.CommandText = commandText;

            // The reader is disposed when the lambda ends, after the document has been fully
            // loaded from it.
            using var xmlReader = command.ExecuteXmlReader();
            xmlDocument.Load(xmlReader);

        }, _canQueryCache);

        return xmlDocument;
    }

    public void Dispose()
    {
    }
}
