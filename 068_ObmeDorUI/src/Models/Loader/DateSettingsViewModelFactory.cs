using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;

namespace ObmeDor.UI.Models.Loader;

/// <summary>
/// Builds the date settings view model of a date pipeline from its loader's settings.
/// </summary>
[SingleInstance]
public class DateSettingsViewModelFactory
{
    public DateSettingsViewModel Build(IPipeline<IFromDateSettingsLoader> pipeline)
        => new(pipeline.Loader.DateSettings);
}
