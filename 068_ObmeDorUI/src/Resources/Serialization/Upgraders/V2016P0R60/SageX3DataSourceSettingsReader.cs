/*
 * Lists Server, Database and Authentication for the SageX3 data source type in the
 * dictionary-based upgrade step from V2016P0R59 to V2016P0R60, the same type and step that
 * SageX3DataSourceSettingsUpgrader also declares.
 */
using System;
using System.Collections.Generic;
using ObmeDor.Core;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R55;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R60
{
	public class SageX3DataSourceSettingsReader : IDictionaryDataSourceSettingsReader
	{
		public string DataSourceTypeName => "ObmeDor.DataSource.SageX3.SageX3DataSource, ObmeDor.DataSource.SageX3";

		public Version FromVersion => LegacyModellerVersion.V2016P0R59;

		public Version ToVersion => LegacyModellerVersion.V2016P0R60;

		public IEnumerable<string> SettingsToUpgrade
		{
			get
			{
				yield return "Server";
				yield return "Database";
				yield return "Authentication";
			}
		}
	}
}
