using System;
using System.IO;
using Autofac.AttributeExtensions;
using Newtonsoft.Json.Linq;

namespace GarmeFen.Core.BackgroundTasks.Queue.WorkPump
{
	/// <summary>
	/// The work pump settings from the file at <see cref="IWorkPumpPathProvider.Settings"/> (no file held a provider):
	/// a JSON object with MaxParallelProcesses and, optionally, MaxParallelPublicationRuleRecipientThreads. Work is
	/// restricted by host only while that file exists; the time the settings were read is the file's last write time,
	/// so a change to the file is seen by <see cref="HasSettingsChangedSince"/>.
	/// </summary>
	[SingleInstance( As = new[] { typeof( IWorkPumpSettingsProvider ) } )]
	public class WorkPumpSettingsProvider : IWorkPumpSettingsProvider
	{
		private readonly IWorkPumpPathProvider _paths;

		public WorkPumpSettingsProvider( IWorkPumpPathProvider paths )
		{
			_paths = paths;
		}

		public bool ShouldRestrictByHost() => File.Exists( _paths.Settings );

		public bool HasSettingsChangedSince( DateTime dateTime ) => File.GetLastWriteTimeUtc( _paths.Settings ) > dateTime;

		public (HostLockSettings, DateTime) GetHostLockSettings()
		{
			var read = File.GetLastWriteTimeUtc( _paths.Settings );
			var json = JObject.Parse( File.ReadAllText( _paths.Settings ) );
			var settings = new HostLockSettings( (int)json["MaxParallelProcesses"], (int?)json["MaxParallelPublicationRuleRecipientThreads"] );
			return (settings, read);
		}
	}

	/// <summary>
	/// The work pump settings file: WorkPump.json in the application's App_Data folder (no file named it).
	/// </summary>
	[SingleInstance( As = new[] { typeof( IWorkPumpPathProvider ) } )]
	public class WorkPumpPathProvider : IWorkPumpPathProvider
	{
		public string Settings => Path.Combine( AppDomain.CurrentDomain.BaseDirectory, "App_Data", "WorkPump.json" );
	}
}
