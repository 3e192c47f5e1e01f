/*
 * Exposes the storage engine and the edition of an Analysis Services server.
 */
using GarmeFen.Core.Resources.DataSources;
using ObmeDor.Ssas.Common;

namespace ObmeDor.AnalyticEngine.AnalysisServices
{
    public interface IServerEditionProvider
    {
        StorageEngine StorageEngine { get; }
        ServerEdition ServerEdition { get; }
    }
}
