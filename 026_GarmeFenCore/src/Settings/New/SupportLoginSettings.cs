/*
 * Two system settings: a JSON SupportLoginSettings object, and a boolean support switch that
 * defaults to true.
 */
namespace GarmeFen.Core.Settings.New
{
    [SingleInstance]
    public class SupportLogin : JsonSetting<ISystemSettingsStore, SupportLoginSettings>
    {
        public SupportLogin(ISystemSettingsStore store) : base(store) { }

        public override string Key => "SupportLoginSettingsJson";
        /// <summary>
        /// Each read of the default builds a new object, so changes made to one returned default do
        /// not carry into another.
        /// </summary>
        protected override SupportLoginSettings DefaultValue => new SupportLoginSettings(); 
    }

	[SingleInstance]
	public class SupportEnabled : BooleanSetting<ISystemSettingsStore>
	{
		public SupportEnabled(ISystemSettingsStore store) : base(store) { }

		public override string Key => "SupportEnabled";
		protected override bool DefaultValue => true;
	}
}
