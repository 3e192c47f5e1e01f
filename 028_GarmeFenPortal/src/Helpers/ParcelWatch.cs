/*
 * In debug mode only, runs "node node_modules\gulp\bin\gulp.js parcel --once" from the folder two
 * levels above the app path. Error output is logged as warnings and normal output as debug
 * messages. Dispose releases the process if one was created.
 */
namespace GarmeFen.Portal.Helpers
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using Serilog;
    using Pelvazo.Processes;
    using Pelvazo.Web.Core;
    using Pelvazo.FeatureSwitching;

    /// <summary>
    /// Console watcher for Parcel
    /// </summary>
    public class ParcelWatch : IDisposable
    {
        private readonly ILogger _log;
        private readonly ApplicationAppPath _appPath;
        private ObservableConsoleProcess _process;
        
        public ParcelWatch(ILogger log, ApplicationAppPath appPath )
        {
            _log = log;
            _appPath = appPath;
        }
        
        public void Start()
        {
            if (!FeatureSwitch.DebugMode.Enabled) return;
            try
            {
                _process = new ObservableConsoleProcess(new Win32Job(),
                    "node", new ConsoleProcessStartInfo
                    {
                        IsInPath = true,
                        Arguments = new List<string> {"node_modules\\gulp\\bin\\gulp.js", "parcel", "--once"},
                        WorkingDirectory = Path.GetFullPath(Path.Combine(_appPath, @"..\.."))
                    });
                // The handlers are attached before the process is started.
                _process.Errors.Subscribe(e => _log.Warning("Parcel error: {ParcelError}", e));
                _process.Output.Subscribe(o => _log.Debug("Parcel: {ParcelMessage}", o));
                _process.Start();
            }
            catch (Exception e)
            {
                // A failed start is only logged, and _process may stay null.
                _log.Warning(e, "Couldn't start parcel");
            }
            
        }

        public void Dispose()
        {
            // The null check covers the case where Start returned early or threw before the
            // process was created.
            _process?.Dispose();
        }
    }
}
