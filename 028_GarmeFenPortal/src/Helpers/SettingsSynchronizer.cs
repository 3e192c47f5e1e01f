/*
 * Keeps application settings in step through the service bus. Once Start has run, every local
 * settings save is broadcast as a system settings changed event. Observer callbacks reload the
 * settings and remove the cached settings dependency key. The callbacks take a list of changed
 * names, no argument, or an online flag; all of them funnel into the same reload, and an offline
 * flag does nothing.
 */
using Autofac.AttributeExtensions;
using Serilog;
using GarmeFen.Core;
using GarmeFen.Core.Settings;
using GarmeFen.Core.Settings.New;
using Pelvazo.Caching;
using Pelvazo.DependencyInjection;
using Pelvazo.ServiceBus.Api;

namespace GarmeFen.Portal.Helpers;

[SingleInstance(As = [typeof(IStartable), typeof(ISettingsChangedObserver), typeof(IDatabaseConfiguredObserver), typeof(IAppDatabaseOnlineObserver)])]
public class SettingsSynchronizer : IStartable, ISettingsChangedObserver, IDatabaseConfiguredObserver, IAppDatabaseOnlineObserver
{
    private readonly PelvazoApplicationSettings _settings;
    private readonly IServiceBus _serviceBus;
    private readonly ILogger _logger;
    private readonly ICacheProvider _cache;

    public SettingsSynchronizer(PelvazoApplicationSettings settings, IServiceBus serviceBus, ILogger logger, ICacheProvider cache)
    {
        _settings = settings;
        _serviceBus = serviceBus;
        _logger = logger;
        _cache = cache;
    }

    public void Start()
    {
        // Saves made before Start are not broadcast. The handler stays attached for the life of
        // this single instance.
        _settings.SettingsPersisted += OnSettingsPersisted;
    }

    private void OnSettingsPersisted(object? o, SettingsPersistedEventArgs settingsPersistedEventArgs)
    {
        _serviceBus.Broadcast(new SystemSettingsChangedEvent(settingsPersistedEventArgs.ChangedSettings));
    }

    /// <summary>
    /// The changed setting names are ignored; the whole settings set is reloaded regardless of
    /// which ones changed.
    /// </summary>
    public void OnNext(IList<string> changedSettings) => OnNext();

    public void OnNext()
    {
        _logger.Information("Applications settings changed, reloading");

        _settings.ReloadSettings();
        _cache.Shared.Remove(CachingSettingsStoreDependency.SettingsDependencyKey);
    }

    public void OnNext(bool isOnline)
    {
        if (isOnline) OnNext();
    }
}
