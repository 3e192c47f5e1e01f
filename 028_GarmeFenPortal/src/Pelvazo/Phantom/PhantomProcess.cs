/*
 * Runs an external executable as a long-lived worker. The factory starts one process per call, and
 * each Execute writes one line to the process and blocks until it reads one line back. IsValid
 * tells callers to stop using an instance after a failure, after the process exits, or once the
 * run limit is reached. Dispose closes standard input, waits up to five seconds, then kills the
 * process if it is still running.
 */
using System;
using System.Diagnostics;
using Autofac.AttributeExtensions;

namespace Pelvazo.Phantom
{
    /// <summary>
    /// Starts the browser executable with a script and talks to it line by line over its standard
    /// input and output: one JSON line in, one line out per Execute.
    /// </summary>
    public class PhantomProcess : IPhantomProcess
    {
        private readonly Process _process;
        private readonly int _runLimit;
        /// <summary>
        /// Counts every Execute call, including calls that fail, because it is incremented before
        /// writing.
        /// </summary>
        private int _runs;
        /// <summary>
        /// Set when output ends or a pipe error occurs, and never cleared, so IsValid stays false
        /// from then on.
        /// </summary>
        private bool _failed;

        public PhantomProcess(string scriptPath, IPhantomProcessSettings settings)
        {
            _runLimit = settings.RunLimit;
            // The script path is quoted so that paths containing spaces reach the executable as a
            // single argument.
            _process = Process.Start(new ProcessStartInfo(settings.ExecutablePath.Path, "\"" + scriptPath + "\"")
            {
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                CreateNoWindow = true
            });
            try { _process.PriorityClass = settings.Priority; }
            catch (Exception) { /* not every host lets a process change its priority */ }
        }

        public int ProcessId => _process.Id;

        // A run limit of 0 or less means no limit.
        public bool IsValid => !_failed && !_process.HasExited && (_runLimit <= 0 || _runs < _runLimit);

        public string Execute(string input)
        {
            _runs++;
            try
            {
                // Line breaks are removed so the input stays one line: "a\r\nb" becomes "a b",
                // matching the one-line reply read next.
                _process.StandardInput.WriteLine(input.Replace("\r", "").Replace("\n", " "));
                _process.StandardInput.Flush();
                var output = _process.StandardOutput.ReadLine();
                // Null means the process closed its output. If it exits within one second, an
                // exception reports its exit code; otherwise null is returned to the caller.
                if (output == null)
                {
                    _failed = true;
                    if (_process.WaitForExit(1000))
                        throw new PhantomExitedUnexpectedlyException("Phantom process " + ProcessId + " exited with code " + _process.ExitCode);
                }
                return output;
            }
            catch (Exception ex) when (ex is System.IO.IOException || ex is InvalidOperationException)
            {
                _failed = true;
                throw new PhantomExecutionFailedException("Phantom process " + ProcessId + " failed: " + ex.Message);
            }
        }

        public void Dispose()
        {
            // Closing standard input signals end of input to the script. An
            // InvalidOperationException while querying the process is ignored, so Dispose still
            // releases the Process object.
            try
            {
                if (!_process.HasExited)
                {
                    _process.StandardInput.Close();
                    if (!_process.WaitForExit(5000)) _process.Kill();
                }
            }
            catch (InvalidOperationException) { }
            _process.Dispose();
        }
    }

    /// <summary>
    /// A single factory instance is shared; every Create call starts a new process, which the
    /// caller must dispose.
    /// </summary>
    [SingleInstance(As = new[] { typeof(IPhantomProcessFactory) })]
    public class PhantomProcessFactory : IPhantomProcessFactory
    {
        private readonly IPhantomProcessSettings _settings;

        public PhantomProcessFactory(IPhantomProcessSettings settings)
        {
            _settings = settings;
        }

        // Every process it creates reads its executable path, run limit and priority from the same
        // settings.
        public IPhantomProcess Create(string scriptPath) => new PhantomProcess(scriptPath, _settings);
    }
}
