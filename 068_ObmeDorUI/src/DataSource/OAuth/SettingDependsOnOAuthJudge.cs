/*
 * Decides whether a data source setting depends on OAuth. A setting does when its options are
 * dynamic and flagged as using OAuth, or when it uses the connection and OAuth is enabled for the
 * configured data source, given its capabilities, settings, stored file and whether a data gateway
 * is set.
 */
using Autofac.AttributeExtensions;
using Pelvazo.DataSource.Api.Metadata.Model;
using ObmeDor.Core.Source;
using ObmeDor.UI.DataSourceMetadata;
using Pelvazo.Utilities;
using Pelvazo.Collections;

namespace ObmeDor.UI.DataSource.OAuth
{
	[SingleInstance(As = new[] { typeof(ISettingDependsOnOAuthJudge) })]
	public class SettingDependsOnOAuthJudge : ISettingDependsOnOAuthJudge
	{
		private readonly ISettingUsesConnectionJudge settingUsesConnectionJudge;
		private readonly IIsOAuthEnabledJudge oAuthEnabledJudge;

		public SettingDependsOnOAuthJudge(ISettingUsesConnectionJudge settingUsesConnectionJudge, IIsOAuthEnabledJudge oAuthEnabledJudge)
		{
			this.settingUsesConnectionJudge = settingUsesConnectionJudge;
			this.oAuthEnabledJudge = oAuthEnabledJudge;
		}

		public bool SettingDependsOnOAuth<TOption>(IOptionedDataSourceSettingMetadata<TOption> settingMetadata, IConfiguredDataSource dataSource)
		{
			var usesDataGateway = dataSource.DataGatewayId.Select(_ => true).Or(false);
			// && binds tighter than ||, so the OAuth-enabled check only qualifies the
			// uses-connection branch; dynamic options flagged UsesOAuth return true without
			// consulting either judge.
			return SettingOptionsUseOAuth(settingMetadata.Options)
				|| settingUsesConnectionJudge.SettingUsesConnection(settingMetadata)
				&& oAuthEnabledJudge.OAuthEnabled(dataSource.Capabilities, dataSource.Settings, dataSource.StoredFile, usesDataGateway);
		}

		private static bool SettingOptionsUseOAuth<TSetting>(ISettingOptions<TSetting> setting)
		{
			// Static and company options never count as using OAuth here; only dynamic options
			// carry the flag.
			return setting.Match(
				staticOptions => false,
				dynamicOptions => dynamicOptions.UsesOAuth,
				companyOptions => false);
		}
	}
}
