/*
 * Declares the settings of the DynamicsAx7 data source type handled by the dictionary-based step
 * from V2016P0R61 to V2016P0R62: MsSqlServer, MsSqlDatabase, CaptionLanguage and PartitionRecId,
 * matching the DynamicsAx6 reader key for key.
 */
using System;
using System.Collections.Generic;
using ObmeDor.Core;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R55;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R62
{
	public class DynamicsAx7DataSourceOptionSettingsReader : IDictionaryDataSourceSettingsReader
	{
		public string DataSourceTypeName
			=> "ObmeDor.DataSource.DynamicsAx7.DynamicsAx7DataSource, ObmeDor.DataSource.DynamicsAx7";

		public Version FromVersion => LegacyModellerVersion.V2016P0R61;

		public Version ToVersion => LegacyModellerVersion.V2016P0R62;

		public IEnumerable<string> SettingsToUpgrade
		{
			get
			{
				yield return "MsSqlServer";
				yield return "MsSqlDatabase";
				yield return "CaptionLanguage";
				yield return "PartitionRecId";
			}
		}
	}
}
