using ObmeDor.Core.Source;
using ObmeDor.UI.Controllers.Helper.Solution;

namespace ObmeDor.UI.Resources;

/// <summary>
/// Gives a wizard's new data source the file settings of the solution's primary data source (the one the wizard's
/// package was chosen for): each file setting the new data source has takes the value the solution's data source
/// holds under the same key. Other settings, and a data source with no solution or no such setting, stay as they are.
/// </summary>
public class DataSourceFileSettingPopulator : IDataSourceFileSettingPopulator
{
    private readonly Func<SolutionResource, ISolutionResourcesProvider> _createSolutionResourcesProvider;

    public DataSourceFileSettingPopulator(Func<SolutionResource, ISolutionResourcesProvider> createSolutionResourcesProvider)
    {
        _createSolutionResourcesProvider = createSolutionResourcesProvider;
    }

    public Task PopulateAsync(SolutionResource solution, DataSourceResource dataSourceResource, CancellationToken cancellationToken)
    {
        cancellationToken.ThrowIfCancellationRequested();
        if (solution == null || dataSourceResource == null)
        {
            return Task.CompletedTask;
        }

        var solutionFileSettings = _createSolutionResourcesProvider(solution).ModelResources
            .OfType<DataSourceResource>()
            .SingleOrDefault(ds => ds.Id == solution.PrimaryDataSourceId)?
            .Data.Settings.Settings.OfType<IDataSourceFileSetting>()
            .ToDictionary(s => s.Key);
        if (solutionFileSettings == null || solutionFileSettings.Count == 0)
        {
            return Task.CompletedTask;
        }

        var settings = dataSourceResource.Data.Settings;
        dataSourceResource.Data.Settings = new DataSourceSettingCollection(
            settings.Settings.Select(s => s is IDataSourceFileSetting && solutionFileSettings.TryGetValue(s.Key, out var fileSetting)
                ? new DataSourceFileSetting(s.Key, fileSetting.Value)
                : s),
            settings.Version);
        return Task.CompletedTask;
    }
}
