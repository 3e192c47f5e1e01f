using System;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Settings.New;

namespace GarmeFen.Core.BackgroundTasks
{
    /// <summary>
    /// Draining mode: while it is on, this portal picks up no new background work (028's
    /// DrainingWorkPump), so the server can be taken down once the running work is done.
    /// </summary>
    public interface IDrainingModeManager
    {
        bool IsDrainingModeEnabled();

        void EnableDrainingMode(bool enabled);
    }

    /// <summary>
    /// Draining mode kept in the system settings: on from DrainingModeStartTime until
    /// DrainingModeTimeoutMinutes have passed (so a forgotten draining mode ends by itself); turning
    /// it off clears the start time.
    /// </summary>
    [SingleInstance(As = new[] { typeof(IDrainingModeManager) })]
    public class DrainingModeManager : IDrainingModeManager
    {
        private readonly ISystemSettingsStore _store;
        private readonly DrainingModeStartTime _startTime;
        private readonly DrainingModeTimeoutMinutes _timeoutMinutes;

        public DrainingModeManager(ISystemSettingsStore store, DrainingModeStartTime startTime, DrainingModeTimeoutMinutes timeoutMinutes)
        {
            _store = store;
            _startTime = startTime;
            _timeoutMinutes = timeoutMinutes;
        }

        public bool IsDrainingModeEnabled()
        {
            var start = _startTime.Value;
            return start != default && DateTime.UtcNow < start.ToUniversalTime().AddMinutes(_timeoutMinutes.Value);
        }

        public void EnableDrainingMode(bool enabled)
        {
            _store.ChangeSettings(w => w.Set(_startTime, enabled ? DateTime.UtcNow : default));
        }
    }
}
