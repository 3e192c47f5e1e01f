/*
 * Adapts the shared connection factory so it always produces Analysis Management Objects Server
 * connections, with or without a session ID. The Autofac attribute registers it as a single
 * instance behind this project's factory interface.
 */
using Autofac.AttributeExtensions;
using Microsoft.AnalysisServices;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Schema;
using Pelvazo.Logging;
using ObmeDor.Ssas.Common;
using Pelvazo.Time;

namespace ObmeDor.AnalyticEngine.AnalysisServices;

[SingleInstance(As = new[] { typeof(IAmoServerConnectionFactory) })]
public class AmoServerConnectionFactory : IAmoServerConnectionFactory
{
    private readonly Ssas.Common.IAmoServerConnectionFactory _inner;

    public AmoServerConnectionFactory(Ssas.Common.IAmoServerConnectionFactory inner)
    {
        _inner = inner;
    }

    public Server Create(IAnalysisServicesServerConnectionInfo connectionInfo)
    {
        return _inner.Create<Server>(connectionInfo);
    }

    // Passes the session ID through unchanged to the inner factory.
    public Server Create(IAnalysisServicesServerConnectionInfo connectionInfo, string sessionId)
    {
        return _inner.Create<Server>(connectionInfo, sessionId);
    }
}
