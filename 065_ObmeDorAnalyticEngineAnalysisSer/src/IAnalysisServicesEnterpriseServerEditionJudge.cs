/*
 * Decides whether a ServerEdition value counts as an enterprise edition.
 */
using GarmeFen.Core.Resources.DataSources;

namespace ObmeDor.AnalyticEngine.AnalysisServices
{
    public interface IAnalysisServicesEnterpriseServerEditionJudge
    {
        bool IsEnterpriseEdition(ServerEdition serverEdition);
    }
}
