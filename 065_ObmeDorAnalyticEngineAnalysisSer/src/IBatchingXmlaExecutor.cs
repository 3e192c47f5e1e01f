/*
 * Runs a sequence of XMLA command strings against the given AMO Server as a batch. The sequence is
 * any enumerable, so it may be produced lazily.
 */
using Microsoft.AnalysisServices;
using System.Collections.Generic;
using Serilog;
using Pelvazo.Utilities;
using Pelvazo.Collections;
using ObmeDor.AnalyticEngine.AnalysisServices.AmoExtensions;
using Pelvazo.Text;

namespace ObmeDor.AnalyticEngine.AnalysisServices
{
    public interface IBatchingXmlaExecutor
    {
        void ExecuteXmlaAsBatch(Server server, IEnumerable<string> xmla);
    }
}
