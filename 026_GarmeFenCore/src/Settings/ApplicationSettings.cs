/*
 * Supplies the current IApplicationSettings: an installed override if there is one, otherwise
 * PersistedApplicationSettings.Current. Override installs a settings object for the whole process
 * and returns a token whose Dispose clears it.
 */
using System;

namespace GarmeFen.Core.Settings
{
    [Obsolete]
    public static class ApplicationSettings
    {
        private static IApplicationSettings _override;

        public static IDisposable Override(IApplicationSettings settingsOverride)
        {
            // A new override replaces any earlier one, and disposing any token clears whichever
            // override is current at that moment.
            _override = settingsOverride;
            return new OverrideToken();
        }

        public static IApplicationSettings Current
        {
            get { return _override ?? PersistedApplicationSettings.Current; }
        }

        public static void RevertToDefault()
        {
            _override = null;
        }

        private class OverrideToken : IDisposable
        {
            public void Dispose()
            {
                RevertToDefault();
            }
        }
    }
}
