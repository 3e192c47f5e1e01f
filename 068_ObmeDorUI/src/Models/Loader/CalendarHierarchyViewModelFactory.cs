using System;
using System.Linq;
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;

namespace ObmeDor.UI.Models.Loader;

/// <summary>
/// Builds the view model of one calendar of a date pipeline's settings, picked by its id.
/// </summary>
[SingleInstance]
public class CalendarHierarchyViewModelFactory
{
    public CalendarHierarchyViewModel Build(Guid calendarId, IPipeline<IFromDateSettingsLoader> pipeline)
        => new(pipeline.Loader.DateSettings.CalendarHierarchies.Single(c => c.Id == calendarId));
}
