/*
 * Builds XMLA command batches that process a database's cube objects according to a data load
 * type. The online variants return a single batch, while the offline variants return a list of
 * batches. The Impacted variants also take a new XMLA string and an existing XMLA string alongside
 * the database. Every method takes a logger and a cancellation token.
 */
using Microsoft.AnalysisServices;
using Serilog;
using System.Collections.Generic;
using System.Threading;
using ObmeDor.Core.IncrementalLoad;

namespace ObmeDor.AnalyticEngine.AnalysisServices
{
    interface IAnalysisServicesCubeProcessor
    {
        XmlaCommandBatch ProcessOnlineXmla(Database database, ProcessDataLoadType processDataLoadType, ILogger logger, CancellationToken cancellationToken);

        XmlaCommandBatch ProcessImpactedOnlineXmla(Database database, string newXmla, string existingXmla, ProcessDataLoadType processDataLoadType, ILogger logger, CancellationToken cancellationToken);

        IReadOnlyList<XmlaCommandBatch> ProcessOfflineXmla(Database database, ProcessDataLoadType processDataLoadType, ILogger logger, CancellationToken cancellationToken);

        IReadOnlyList<XmlaCommandBatch> ProcessImpactedOfflineXmla(Database database, string cubeUpdateXmla, string existingXmla, ProcessDataLoadType processDataLoadType, ILogger logger, CancellationToken cancellationToken);
    }
}
