namespace ObmeDor.AnalyticEngine.AnalysisServices;

using System.Collections.Generic;
using ObmeDor.Core.Analytics;
using GarmeFen.Core.Resources.DataSources;
using MeasureAggregationType = ObmeDor.Core.Analytics.MeasureAggregationType;

/// <summary>
/// Describes what the multidimensional server supports. Some answers depend on the storage engine
/// and the server edition, which are read on each call.
/// </summary>
public class AnalysisServicesCubeCapabilities :
    ICubeCapabilities,
    ICubeCompositeKeyCapabilities
{
    private IAnalysisServicesEnterpriseServerEditionJudge _enterpriseServerEditionJudge;
    private IServerEditionProvider _serverEditionProvider;

    public AnalysisServicesCubeCapabilities(
        IAnalysisServicesEnterpriseServerEditionJudge enterpriseServerEditionJudge,
        IServerEditionProvider serverEditionProvider)
    {
        _enterpriseServerEditionJudge = enterpriseServerEditionJudge;
        _serverEditionProvider = serverEditionProvider;
    }

    public bool SupportsCompositeKeys => true;

    /// <summary>
    /// The storage engine is read on each access, so the answer follows the current server rather
    /// than the value at construction.
    /// </summary>
    public bool SupportsMultipleDistinctCountMeasures => _serverEditionProvider.StorageEngine == StorageEngine.Ssas;

    public bool SupportsOfflineProcess => true;

    public bool SupportsCubeBackup => true;

    /// <summary>
    /// Only the Enterprise aggregations are reported as unsupported, and only on other editions. The
    /// sequence is lazy, so the edition is checked each time it is enumerated.
    /// </summary>
    public IEnumerable<MeasureAggregationType> UnsupportedMeasureAggregationTypes
    {
        get
        {
            if (!_enterpriseServerEditionJudge.IsEnterpriseEdition(_serverEditionProvider.ServerEdition))
            {
                // These are only supported by Enterprise flavoured instances
                yield return MeasureAggregationType.LastNonEmpty;
            }
        }
    }
}
