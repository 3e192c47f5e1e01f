/*
 * Declares the settings of the DynamicsAx6 data source type handled by the dictionary-based step
 * from V2016P0R61 to V2016P0R62: the same three keys as the DynamicsAx5 reader for this step, plus
 * PartitionRecId, yielded in that order.
 */
using System;
using System.Collections.Generic;
using ObmeDor.Core;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R55;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R62
{
	public class DynamicsAx6DataSourceOptionSettingsReader : IDictionaryDataSourceSettingsReader
	{
		public string DataSourceTypeName => "ObmeDor.DataSource.DynamicsAx6.DynamicsAx6DataSource, ObmeDor.DataSource.DynamicsAx6";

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
