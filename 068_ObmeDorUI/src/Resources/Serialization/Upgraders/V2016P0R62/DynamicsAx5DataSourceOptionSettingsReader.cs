/*
 * Declares the settings of the DynamicsAx5 data source type handled by the dictionary-based step
 * from V2016P0R61 to V2016P0R62: MsSqlServer, MsSqlDatabase and CaptionLanguage, yielded in that
 * order and matched by assembly-qualified type name.
 */
using System;
using System.Collections.Generic;
using ObmeDor.Core;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R55;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R62
{
	public class DynamicsAx5DataSourceOptionSettingsReader : IDictionaryDataSourceSettingsReader
	{
		public string DataSourceTypeName => "ObmeDor.DataSource.DynamicsAx5.DynamicsAx5DataSource, ObmeDor.DataSource.DynamicsAx5";

		public Version FromVersion => LegacyModellerVersion.V2016P0R61;

		public Version ToVersion => LegacyModellerVersion.V2016P0R62;

		public IEnumerable<string> SettingsToUpgrade
		{
			get
			{
				yield return "MsSqlServer";
				yield return "MsSqlDatabase";
				yield return "CaptionLanguage";
			}
		}
	}
}
