/*
 * Initializes the named data source settings asynchronously inside the validation runner. The
 * settings provider returns the requested settings ordered by their dependencies, and each one is
 * passed in that order to the setting initializer. Execute returns the validation runner's task,
 * so awaiting it covers the whole run.
 */
using System;
using System.Collections.Generic;
using
    System.Threading;
using System.Threading.Tasks;
using Pelvazo.Attributes;
using Pelvazo.Collections;
using ObmeDor.UI.DataSource;
using ObmeDor.UICommon.Validation;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands;

[UsedInTypeScript]
public class DataSourceInitializeSettingsCommand : IAsyncCommand
{
    private readonly IValidationRunner _validationRunner;
    private readonly IDataSourceSettingsProvider _dataSourceSettingsProvider;
    private readonly IDataSourceSettingInitializer _settingInitializer;

    public DataSourceInitializeSettingsCommand(IValidationRunner validationRunner, IDataSourceSettingsProvider dataSourceSettingsProvider, IDataSourceSettingInitializer settingInitializer)
    {
        _validationRunner = validationRunner;
        _dataSourceSettingsProvider = dataSourceSettingsProvider;
        _settingInitializer = settingInitializer;
    }

    /// <summary>
    /// Names of the settings to initialize, handed to the provider unchanged.
    /// </summary>
    public IEnumerable<string> SettingsToInitialize { get; set; }
    public Task Execute()
    {
        return _validationRunner.RunAndValidateAsync(InitializeSettings);
    }

    /// <summary>
    /// Initialization follows the order returned by GetSettingsOrderedByDependencies, one setting
    /// at a time. CancellationToken.None means the lookup cannot be cancelled.
    /// </summary>
    private async Task InitializeSettings()
    {
        (await _dataSourceSettingsProvider.GetSettingsOrderedByDependencies(SettingsToInitialize, CancellationToken.None)).ForEach(_settingInitializer.Initialize);
    }

    public void Revert()
    {
        throw new NotImplementedException();
    }
}
