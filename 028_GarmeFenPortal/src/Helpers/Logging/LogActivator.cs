/*
 * Turns application startup progress and settings changes into calls on an ILoggerControl. When
 * the startup status first reaches PersistenceUpgraded or a later stage, it passes the database
 * configuration and the Seq URL and key to the control, then applies the configured verbosity.
 * When the status drops back below that stage, it reports persistence as unavailable. Settings
 * changes are acted on only while persistence is available. One instance serves both observer
 * interfaces, so both paths share the availability flag.
 */
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Initialization;
using GarmeFen.Core.Logging;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Settings.New;

namespace GarmeFen.Portal.Helpers.Logging;

[SingleInstance(As = [typeof(ISettingsChangedObserver), typeof(IAppStartupStatusObserver)])]
public sealed class LogActivator(
    ILoggerControl loggerControl,
    IDatabaseConfigurationStore databaseConfigurationStore,
    LogVerbosity logVerbosity,
    SeqUrl seqUrl,
    SeqApiKey seqApiKey) : ISettingsChangedObserver, IAppStartupStatusObserver
{
    private bool _persistenceAvailable;

    void ISettingsChangedObserver.OnNext(IList<string> changedSettings)
    {
        if (_persistenceAvailable)
        {
            if (SeqRelatedSettingsChanged(changedSettings))
            {
                loggerControl.PersistenceIsAvailable(databaseConfigurationStore.DatabaseConfiguration, seqUrl, seqApiKey);
            }

            if (LogVerbosityChanged(changedSettings))
            {
                UpdateLogVerbosity();
            }
        }
    }

    private bool LogVerbosityChanged(IEnumerable<string> changedSettings)
        => changedSettings.Any(s => s == logVerbosity.Key);

    private bool SeqRelatedSettingsChanged(IEnumerable<string> changedSettings)
        => changedSettings.Any(s => s == seqUrl.Key || s == seqApiKey.Key);

    void IAppStartupStatusObserver.OnNext(InitializationStatus status)
    {
        bool wasPersistenceAvailable = _persistenceAvailable;
        bool isPersistenceAvailable = status >= InitializationStatus.PersistenceUpgraded;

        // Only transitions act. Repeated statuses on the same side of the PersistenceUpgraded
        // threshold cause no calls on the logger control.
        if (!wasPersistenceAvailable && isPersistenceAvailable)
        {
            loggerControl.PersistenceIsAvailable(databaseConfigurationStore.DatabaseConfiguration, seqUrl, seqApiKey);
            UpdateLogVerbosity();
        }
        else if (wasPersistenceAvailable && !isPersistenceAvailable)
        {
            loggerControl.PersistenceIsUnavailable();
        }

        _persistenceAvailable = isPersistenceAvailable;
    }

    private void UpdateLogVerbosity()
    {
        loggerControl.MinimumLogLevel = logVerbosity.Value;
    }
}
