/*
 * Defines a boolean system setting read through the system settings store, with a fixed key, a
 * false default and one shared container instance.
 */
using Autofac.AttributeExtensions;

namespace GarmeFen.Core.Settings.New
{
	[SingleInstance]
	public class MaintenanceSchedulingEnabled : BooleanSetting<ISystemSettingsStore>
	{
		public MaintenanceSchedulingEnabled(ISystemSettingsStore store) : base(store) { }

		public override string Key => "MaintenanceSchedulingEnabled";

		protected override bool DefaultValue => false;
	}
}
