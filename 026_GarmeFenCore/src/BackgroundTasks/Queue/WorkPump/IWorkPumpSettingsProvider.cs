/*
 * Contract reporting whether host restriction applies, whether settings changed since a given
 * time, and the current host lock settings paired with a DateTime.
 */
using System;

namespace GarmeFen.Core.BackgroundTasks.Queue.WorkPump;

public interface IWorkPumpSettingsProvider
{
    bool ShouldRestrictByHost();
    bool HasSettingsChangedSince(DateTime dateTime);
    (HostLockSettings, DateTime) GetHostLockSettings();
}
