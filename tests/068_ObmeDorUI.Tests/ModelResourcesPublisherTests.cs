/*
 * Publishes a model with one data source and checks that the stored Excel file is copied under the
 * published data source. The insecure-service mock lists no children for any id except the data
 * source, which holds a nested data source and the file. The repository mock records every
 * resource created. The test then finds the single published data source and the single resource
 * parented to it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Persistence.SearchFilters;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.Blobs;
using Moq;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Preview;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.IncrementalLoad.Auto;
using ObmeDor.Core.Source;
using ObmeDor.DataSource;
using ObmeDor.UI.Models.Pipeline;
using ObmeDor.UI.Processing;
using ObmeDor.UI.Resources;
using Serilog;
using Xunit;

namespace ObmeDor.UI.Tests;

public class ModelResourcesPublisherTests
{
    // Publishing copies a data source's stored file under its published copy (where SubResourceFile reads it), with a
    // new id; a data source inside it is published on its own, not copied as a child.
    [Fact]
    public void A_published_data_source_gets_a_copy_of_its_stored_file()
    {
        ResourceTypeInfoManager.Instance = Mock.Of<IResourceTypeInfoManager>(m => m.GetTypeInfo(It.IsAny<Type>()) == new NullResourceTypeInfo());
        var model = new ModelResource { Id = Guid.NewGuid(), Name = new LocalizableString("Sales"), Data = new ModelState(new ModelName(new LocalizableString("Sales"))) };
        var dataSource = new DataSourceResource(new LocalizableString("Budget"), State()) { Id = Guid.NewGuid(), Parent = model };
        var inner = new DataSourceResource(new LocalizableString("Inner"), State()) { Id = Guid.NewGuid(), Parent = dataSource };
        var file = new ExcelBlob { Id = Guid.NewGuid(), Name = new LocalizableString("budget.xlsx"), Parent = dataSource };
        var insecure = new Mock<IInsecureResourceService>();
        // Moq uses the most recent matching setup, so the data source's own id gets its two
        // children while every other id gets an empty list.
        insecure.Setup(s => s.SearchChildResources(It.IsAny<Guid>(), It.IsAny<ISearchFilter[]>())).Returns([]);
        insecure.Setup(s => s.SearchChildResources(dataSource.Id, It.IsAny<ISearchFilter[]>())).Returns([inner, file]);
        var created = new List<Resource>();
        var repository = new Mock<IResourceRepository>();
        // Create appends each new resource to the list, in call order.
        repository.Setup(r => r.Create(It.IsAny<Resource>())).Callback<Resource>(created.Add);

        new ModelResourcesPublisher(repository.Object, Mock.Of<IResourceTagsProvider>(), insecure.Object)
            .Publish(new ModelResources(model, [], [dataSource], [], []), Mock.Of<ILogger>());

        // Exactly one published data source is created, and the nested data source produces no
        // second one.
        var published = Assert.Single(created.OfType<PublishedDataSourceResource>());
        // Only one resource is parented to the published data source, so the nested data source is
        // not copied as a child; that one must be an ExcelBlob.
        var copy = Assert.IsType<ExcelBlob>(Assert.Single(created, r => r.ParentId == published.Id));
        // The copy is a new resource with its own id, not the original file moved.
        Assert.NotEqual(file.Id, copy.Id);
        Assert.Equal("budget.xlsx", copy.Name.DefaultCultureValue);
    }

    /// <summary>
    /// Each call builds a fresh state whose File setting names the same file as the blob.
    /// </summary>
    private static DataSourceState State() => new(new DataSourcePackageId("Excel"),
        new DataSourceSettingCollection(new IDataSourceSetting[] { new DataSourceStringSetting("File", "budget.xlsx") }, new Version(1, 0)),
        ProcessorArchitecture.X64, new PreviewSettings(100), new ProcessSettings(5), new ProfileSettings(true, true),
        IncrementalLoadTimestampColumnSettings.From(null), new AutoSourceLoadDefaults(null, null),
        new BclTimeZoneId("UTC"), PipelineRetrySettingsConstants.CloudDatasource) { KnownSourceDimensions = new KnownSourceDimensions([], "") };
}
