/*
 * Single-instance factory that wraps the given date filter settings in a view model that reads and
 * writes them.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel;
namespace ObmeDor.UI.Models;

[SingleInstance]
public class GlobalDateFilterSettingsViewModelFactory
{
    public GlobalDateFilterSettingsViewModel Build(GlobalDateFilterSettings loaderGlobalDateFilterSettings)
        => new(loaderGlobalDateFilterSettings);
}
