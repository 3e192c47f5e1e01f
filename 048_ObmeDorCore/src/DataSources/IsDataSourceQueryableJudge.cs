/*
 * Decides whether a data source can be queried. It reads the capability's IsQueryable entry and
 * checks its DisableOn condition against the settings, the stored file and whether a gateway is
 * present.
 */
using Pelvazo.Collections;
using ObmeDor.Core.Source;
using Pelvazo.DataSource.Api.Metadata.Model;
namespace ObmeDor.Core.DataSources;

[SingleInstance(As = new[] { typeof(IIsDataSourceQueryableJudge) })]
public class IsDataSourceQueryableJudge : IIsDataSourceQueryableJudge
{
    private readonly IDataSourceConditionSatisfiedJudge dataSourceSettingEnabledJudge;

    public IsDataSourceQueryableJudge(
        IDataSourceConditionSatisfiedJudge dataSourceSettingEnabledJudge)
    {
        this.dataSourceSettingEnabledJudge = dataSourceSettingEnabledJudge;
    }

    // Select maps an IsQueryable value to true unless its DisableOn condition is satisfied.
    // Or(false) is the fallback, so a data source without that capability is reported as not
    // queryable.
    public bool IsDataSourceQueryable(
        IDataSourceCapabilities capabilities,
        IDataSourceSettingCollection settings,
        IStoredFileStreamProvider storedFile,
        bool hasGateway) =>
        capabilities
            .IsQueryable
            .Select(isQueryable => !dataSourceSettingEnabledJudge.Satisfies(
                isQueryable.DisableOn, settings, storedFile, hasGateway))
            .Or(false);
}
