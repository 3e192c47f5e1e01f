/*
 * Reports whether a setting's options need the data source connection: static options never do,
 * company options always do, and dynamic options follow their UsesConnection flag.
 */
using Autofac.AttributeExtensions;
using Pelvazo.DataSource.Api.Metadata.Model;
using ObmeDor.UI.DataSourceMetadata;

namespace ObmeDor.UI.DataSource.OAuth
{
	[SingleInstance(As = new[] { typeof(ISettingUsesConnectionJudge) })]
	public class SettingUsesConnectionJudge : ISettingUsesConnectionJudge
	{
		public bool SettingUsesConnection<TOption>(IOptionedDataSourceSettingMetadata<TOption> settingMetadata)
		{
			return settingMetadata.Options.Match(
				staticOptions => false,
				dynamicOptions => dynamicOptions.UsesConnection,
				companyOptions => true);
		}
	}
}
