/*
 * Treats two setting collections as equal only when their Version values match and
 * DataSourceSettingsCollectionComparer finds their settings equal over the given keys. The version
 * check runs first, so differing versions return false without comparing settings.
 */
using System.Collections.Generic;
using Autofac.AttributeExtensions;
using ObmeDor.Core.Source;

namespace ObmeDor.UI.DataSource;

[SingleInstance(As = new[] { typeof(IDataSourceSettingComparer) })]
public class DataSourceSettingComparer : IDataSourceSettingComparer
{
	private DataSourceSettingsCollectionComparer dataSourceSettingsCollectionComparer;

	public DataSourceSettingComparer(DataSourceSettingsCollectionComparer dataSourceSettingsCollectionComparer)
	{
		this.dataSourceSettingsCollectionComparer = dataSourceSettingsCollectionComparer;
	}

	public bool Equals(IDataSourceSettingCollection settings1, IDataSourceSettingCollection settings2, IEnumerable<string> keys)
	{
		return settings1.Version == settings2.Version &&
		       dataSourceSettingsCollectionComparer.Equals(settings1.Settings, settings2.Settings, keys);
	}
}
