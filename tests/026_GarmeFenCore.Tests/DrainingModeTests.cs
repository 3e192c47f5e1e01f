/*
 * Checks that draining mode, kept in an in-memory settings store, reads as on after being enabled
 * and as off again once disabled or once its stored start time lies further back than its timeout.
 */
using System;
using System.Collections.Generic;
using GarmeFen.Core.BackgroundTasks;
using GarmeFen.Core.Settings.New;
using Xunit;

namespace GarmeFen.Core.Tests
{
    public class DrainingModeTests
    {
        [Fact]
        public void Draining_mode_is_on_until_turned_off_or_its_timeout_has_passed()
        {
            var store = new InMemorySystemSettingsStore();
            var start = new DrainingModeStartTime(store);
            var manager = new DrainingModeManager(store, start, new DrainingModeTimeoutMinutes(store));
            Assert.False(manager.IsDrainingModeEnabled());

            manager.EnableDrainingMode(true);
            Assert.True(manager.IsDrainingModeEnabled());

            // A start time 601 minutes back is expected to lie past the timeout, so the mode reads
            // as off without being disabled.
            store.ChangeSettings(w => w.Set(start, DateTime.UtcNow.AddMinutes(-601)));
            Assert.False(manager.IsDrainingModeEnabled());

            manager.EnableDrainingMode(true);
            manager.EnableDrainingMode(false);
            Assert.False(manager.IsDrainingModeEnabled());
        }
    }
}
