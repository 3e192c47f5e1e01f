/*
 * Enables one feature by running Dism.exe from the system directory against the running Windows
 * image, quietly and without a restart. DismFeatureManager uses it after a DISM API enable throws,
 * then re-queries the feature to learn whether it worked.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;

namespace Setup.WindowsFeatures.Dism
{
    public class DismCommandLineExecutor
    {
        public void EnableFeature(FeatureInfo feature)
        {
            // The name is appended straight into the argument string, so only letters, digits,
            // dot, underscore and hyphen pass. A null or rejected name returns silently without
            // running DISM.
            if (!IsValidFeatureName(feature.Name))
            {
                return;
            }

            using (var process = new Process())
            {
                process.StartInfo = new ProcessStartInfo(DismPath, "/Online /Quiet /Norestart /Enable-Feature /FeatureName:" + feature.Name)
                {
                    CreateNoWindow = true,
                    RedirectStandardError = true,
                    UseShellExecute = false
                };
                process.Start();
                // Waits up to 60000 ms; the return value and the exit code are not read.
                process.WaitForExit(Timeout);
            }
        }

        private static bool IsValidFeatureName(string name) => name != null && Regex.IsMatch(name, "^[A-Za-z0-9._-]*$");

        private int Timeout => (int)TimeSpan.FromSeconds(60).TotalMilliseconds;

        private string DismPath => Path.Combine(Environment.SystemDirectory, "Dism.exe");
    }
}
