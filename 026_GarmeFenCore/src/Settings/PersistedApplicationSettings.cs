/*
 * Exposes the process-wide PelvazoApplicationSettings. It prefers an installed override and
 * otherwise uses a synchronized default that is created lazily on first use.
 */
using System;
using System.Configuration;

namespace GarmeFen.Core.Settings
{
    [Obsolete]
    public static class PersistedApplicationSettings
    {
        /// <summary>
        /// Lazy in its default mode is thread-safe, so Create runs at most once even when several
        /// threads read at the same time.
        /// </summary>
        private static readonly Lazy<PelvazoApplicationSettings> LazyDefault =
            new Lazy<PelvazoApplicationSettings>(Create);

        private static PelvazoApplicationSettings _override;

        private static PelvazoApplicationSettings Default
        {
            get { return LazyDefault.Value; }
        }

        private static PelvazoApplicationSettings Create()
        {
            return (PelvazoApplicationSettings)SettingsBase.Synchronized(new PelvazoApplicationSettings());
        }

        /// <summary>
        /// Passing null brings the default back.
        /// </summary>
        public static void Override(PelvazoApplicationSettings settingsOverride)
        {
            _override = settingsOverride;
        }

        public static PelvazoApplicationSettings Current
        {
            get { return _override ?? Default; }
        }
    }
}
