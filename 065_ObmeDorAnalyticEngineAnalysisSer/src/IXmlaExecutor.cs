/*
 * Runs a sequence of XMLA strings as one batch on an Analysis Services Server. It is synchronous
 * (void) and receives a Serilog logger and a CancellationToken.
 */
using System.Collections.Generic;
using System.Threading;
using Microsoft.AnalysisServices;
using Serilog;

namespace ObmeDor.AnalyticEngine.AnalysisServices
{
    public interface IXmlaExecutor
    {
        void ExecuteXmlaAsBatch(Server server, IEnumerable<string> xmla, ILogger logger, CancellationToken cancellationToken);
    }
}
