/*
 * Lists the single setting PrimaryCompany for the DynamicsAx7 data source type in the
 * dictionary-based upgrade step from V2016P0R66 to V2016P0R67, matching the type by its
 * assembly-qualified name.
 */
using System;
using System.Collections.Generic;
using ObmeDor.Core;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R55;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R67
{
	public class DynamicsAx7DataSourcePrimaryCompanySettingReader : IDictionaryDataSourceSettingsReader
	{
		public string DataSourceTypeName => "ObmeDor.DataSource.DynamicsAx7.DynamicsAx7DataSource, ObmeDor.DataSource.DynamicsAx7";

		public Version FromVersion => LegacyModellerVersion.V2016P0R66;

		public Version ToVersion => LegacyModellerVersion.V2016P0R67;

		public IEnumerable<string> SettingsToUpgrade
		{
			get { yield return "PrimaryCompany"; }
		}
	}
}
