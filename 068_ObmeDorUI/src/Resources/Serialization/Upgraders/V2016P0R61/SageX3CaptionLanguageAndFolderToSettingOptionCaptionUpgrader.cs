/*
 * Lists SageCaptionLanguageCode and SelectedFolderSchema for the SageX3 data source type in the
 * dictionary-based step from V2016P0R60 to V2016P0R61. Both keys are among those produced by the
 * V2016P0R60 SageX3DataSourceSettingsUpgrader.
 */
using System;
using System.Collections.Generic;
using ObmeDor.Core;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R55;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R61
{
	public class SageX3CaptionLanguageAndFolderToSettingOptionCaptionUpgrader : IDictionaryDataSourceSettingsReader
	{
		public string DataSourceTypeName => "ObmeDor.DataSource.SageX3.SageX3DataSource, ObmeDor.DataSource.SageX3";

		public Version FromVersion => LegacyModellerVersion.V2016P0R60;

		public Version ToVersion => LegacyModellerVersion.V2016P0R61;

		public IEnumerable<string> SettingsToUpgrade
		{
			get
			{
				yield return "SageCaptionLanguageCode";
				yield return "SelectedFolderSchema";
			}
		}
	}
}
