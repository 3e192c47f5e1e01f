/*
 * A loader driven by date settings, deriving from SLoader directly. GlobalDateFilterSettings and
 * OverrideSettings both start as new objects, while DateSettings and SourceSchema start null.
 */
namespace ObmeDor.SerializationModel
{
	public class SFromDateSettingsLoader : SLoader
	{
		private SFromSourceLoaderOverrideSettings _overrideSettings = new SFromSourceLoaderOverrideSettings();
		public SDateSettings DateSettings { get; set; }
		public SGlobalDateFilterSettings GlobalDateFilterSettings { get; set; } = new();
		public SFromSourceLoaderOverrideSettings OverrideSettings
		{
			get { return _overrideSettings; }
			set { _overrideSettings = value; }
		}
		public SPipelineTableSchema SourceSchema { get; set; }
		public SIncrementalLoadType DefaultIncrementalType { get; set; }
		public SIncrementalLoadType QuickIncrementalType { get; set; }
	}
}
