/*
 * Builds the XMLA that fully processes a database: the online form returns one batch, the offline
 * form a list of batches.
 */
using Microsoft.AnalysisServices;
using Serilog;
using System.Collections.Generic;
using System.Threading;

namespace ObmeDor.AnalyticEngine.AnalysisServices
{
    interface IAnalysisServicesModelCubeProcessor
    {
        XmlaCommandBatch FullProcessOnlineXmla(Database database, ILogger logger, CancellationToken cancellationToken);

        IReadOnlyList<XmlaCommandBatch> FullProcessOfflineXmla(Database database, ILogger logger, CancellationToken cancellationToken);
    }
}
