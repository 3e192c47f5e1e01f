/*
 * Decides whether interactive OAuth applies to a data source, given its capabilities, settings,
 * stored file and whether a gateway is present.
 */
using Autofac.AttributeExtensions;
using Pelvazo.Collections;
using Pelvazo.DataSource.Api.Metadata.Model;
using ObmeDor.Core.Source;

namespace ObmeDor.UI.DataSourceMetadata
{
    [SingleInstance(As = new[] { typeof(IIsOAuthEnabledJudge) })]
    public class IsOAuthEnabledJudge : IIsOAuthEnabledJudge
    {
        private readonly IDataSourceConditionSatisfiedJudge _dataSourceSettingEnabledJudge;

        public IsOAuthEnabledJudge(IDataSourceConditionSatisfiedJudge dataSourceSettingEnabledJudge)
        {
            _dataSourceSettingEnabledJudge = dataSourceSettingEnabledJudge;
        }
        public bool OAuthEnabled(IDataSourceCapabilities capabilities, IDataSourceSettingCollection settings, IStoredFileStreamProvider storedFile, bool hasGateway)
        {
            // OAuth is enabled when OAuth options exist and their DisableOn condition is not
            // satisfied. With no OAuth options, Or(false) yields false.
            return capabilities.InteractiveOAuthOptions.Select(oAuth => !_dataSourceSettingEnabledJudge.Satisfies(oAuth.DisableOn, settings, storedFile, hasGateway)).Or(false);
        }
    }
}
