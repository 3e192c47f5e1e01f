/*
 * Debug-only boolean system setting, registered as a single instance, that turns on the full text
 * index on resources for faster search.
 */
using GarmeFen.Core.Settings;
using GarmeFen.Core.Settings.New;
using Autofac.AttributeExtensions;

namespace GarmeFen.Core.Persistence.Sql
{
	[SingleInstance]
	public class FullTextIndexEnabled : BooleanSetting<ISystemSettingsStore>, IVisibleSystemSetting
	{
		public FullTextIndexEnabled(ISystemSettingsStore store) : base(store)
		{
		}

		/// <summary>
		/// Renaming this key makes the setting read a different stored value.
		/// </summary>
		public override string Key => "FullTextIndexEnabled";

		public string Category => CoreSettingsText.cPerformance;

		public string Caption => "Full text index";

		public string Description => "Enable full text index on resources for faster search";

		public override bool IsDebugSetting => true;
	}
}
