/*
 * Checks that a new data source made by the wizard for a solution takes its file setting from the
 * solution's primary data source. The populator gets the solution's resources through a factory
 * that turns the solution into a resources provider. It finds the data source whose id matches
 * PrimaryDataSourceId and copies only the file setting onto the wizard's data source. The other
 * settings keep the values they already had.
 */
using System;
using System.Linq;
using System.Threading;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Resources;
using GarmeFen.Core;
using Moq;
using ObmeDor.Core.DataSources;
using ObmeDor.Core.DomainModel.Preview;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.IncrementalLoad.Auto;
using ObmeDor.DataSource;
using ObmeDor.UI.DataSource;
using Pelvazo.DataSource.Api.Metadata.Model;
using ObmeDor.Core.Source;
using ObmeDor.UI.Controllers.Helper.Solution;
using ObmeDor.UI.Resources;
using Xunit;

public class DataSourceFileSettingPopulatorTests
{
    // The wizard's new data source for a solution takes the file the solution's primary data source names;
    // its other settings stay as the connector's defaults gave them.
    [Fact]
    public async System.Threading.Tasks.Task The_wizards_data_source_takes_the_file_setting_of_the_solutions_primary_data_source()
    {
        ResourceTypeInfoManager.Instance = Mock.Of<IResourceTypeInfoManager>(m => m.GetTypeInfo(It.IsAny<Type>()) == new NullResourceTypeInfo());
        // Both data sources share the same package and state apart from their setting list, so
        // only the settings differ between them.
        static DataSourceResource DataSource(params IDataSourceSetting[] settings) => new DataSourceResource(new LocalizableString("Sales"),
            new DataSourceState(new DataSourcePackageId("Excel"), new DataSourceSettingCollection(settings, new Version(1, 0)),
                ProcessorArchitecture.X64, new PreviewSettings(100), new ProcessSettings(5), new ProfileSettings(true, true),
                IncrementalLoadTimestampColumnSettings.From(null), new AutoSourceLoadDefaults(null, null),
                new BclTimeZoneId("UTC"), PipelineRetrySettingsConstants.CloudDatasource));
        // The solution's data source has the file Budget.xlsx and sheet "2024".
        var solutionDataSource = DataSource(new DataSourceFileSetting("File", "Budget.xlsx"), new DataSourceStringSetting("Sheet", "2024"));
        // The solution links to its data source only by id, and the populator has to look up the
        // resource from that id.
        var solution = new SolutionResource { PrimaryDataSourceId = solutionDataSource.Id };
        // The wizard's data source starts with an empty file and the sheet "Sheet1", so a copied
        // file value and a kept sheet value can be told apart.
        var wizardDataSource = DataSource(new DataSourceFileSetting("File", ""), new DataSourceStringSetting("Sheet", "Sheet1"));

        // Whatever solution the factory gets, it returns a provider whose model resources hold
        // only the primary data source.
        await new DataSourceFileSettingPopulator(s => Mock.Of<ISolutionResourcesProvider>(p => p.ModelResources == new Resource[] { solutionDataSource }))
            .PopulateAsync(solution, wizardDataSource, CancellationToken.None);

        // The settings are turned into a name-to-value dictionary so each setting can be read by
        // its name.
        var values = new ObmeDor.UI.DataSource.Settings.DataSourceSettingDictionaryConverter().ToDictionarySettings(wizardDataSource.Data.Settings);
        // The file comes from the solution ("Budget.xlsx") but the sheet stays "Sheet1", not
        // "2024", which shows only the file setting is copied.
        Assert.Equal(("Budget.xlsx", "Sheet1"), (values["File"], values["Sheet"]));
    }
}
