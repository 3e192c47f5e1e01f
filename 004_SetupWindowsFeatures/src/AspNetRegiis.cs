/*
 * Runs aspnet_regiis.exe -i from the directory of the running .NET runtime, with no window, and
 * waits at most 60 seconds. FeatureInstaller calls it once, after every disabled feature has been
 * enabled.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;

namespace Setup.WindowsFeatures
{
    public class AspNetRegiis : IAspNetRegiis
    {
        public void Run()
        {
            using (var process = new Process())
            {
                process.StartInfo = new ProcessStartInfo(RegiisPath, "-i")
                {
                    CreateNoWindow = true,
                    RedirectStandardError = true,
                    UseShellExecute = false
                };
                process.Start();
                // The wait result and exit code are not read, so Run returns normally either way.
                process.WaitForExit(Timeout);
            }
        }

        private int Timeout => (int)TimeSpan.FromSeconds(60).TotalMilliseconds;

        private string RegiisPath => Path.Combine(RuntimeEnvironment.GetRuntimeDirectory(), "aspnet_regiis.exe");
    }
}
