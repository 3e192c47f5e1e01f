using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Moq;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;
using ObmeDor.Core.Source;
using ObmeDor.DataSource.Schema;
using Pelvazo.DataSource.Api.Common.Schema;
using Pelvazo.DataSource.Api.Metadata.Model;
using Xunit;

namespace ObmeDor.Core.Tests;

/// <summary>
/// The source-pipeline factory the ERP connectors' model initialization uses (IOldPipelineFactory), as the container
/// builds it: a table's pipeline takes its label and description from the source, also when the data source answers
/// after a wait (a connector's process does). The source is a stand-in.
/// </summary>
public class OldPipelineFactoryTests
{
    [Fact]
    public async Task A_source_pipeline_takes_the_tables_label_and_description_from_the_source()
    {
        var table = new VirtualTableId("dbo", "CUSTTABLE");
        var builder = ModellerContainer.Builder();
        builder.RegisterInstance(Mock.Of<IPipelineReferenceFactory>()); // 068's ModellerModule registers the model's
        builder.RegisterInstance(Mock.Of<ICommonOutputStepTemplateReferenceHydrater>()); // 068's too
        builder.RegisterInstance(Mock.Of<IModelConnectionProvider>()); // the model's scope (068's ModellerModule) registers these
        builder.RegisterInstance(Mock.Of<IDataSourceReferenceFactory>());
        builder.RegisterInstance(Mock.Of<IMutableProcessScriptReferenceFactory>());
        builder.RegisterInstance(Mock.Of<IDataSourceReferenceStateFactory>());
        builder.RegisterInstance(Mock.Of<GarmeFen.Licensing.ILicensedFeaturesProvider>()); // unlicensed: no features
        // Configuring a pipeline from its source (schema, lookups, relationships, suppliers) is not part of creating it:
        builder.RegisterInstance(Mock.Of<IFromDataSourceTableLoaderSourceSchemaRefresher>());
        builder.RegisterInstance(Mock.Of<ISourceLookupsImporter>());
        builder.RegisterInstance(Mock.Of<ISourceRelationshipsImporter>());
        builder.RegisterInstance(Mock.Of<ObmeDor.Core.DataSources.IDataSourceModelUpdater>());
        builder.RegisterInstance(Mock.Of<IDataSupplierColumnsAdder>());
        builder.RegisterInstance(Mock.Of<IDataSupplierKeyColumnsUpdater>());
        builder.RegisterInstance(Mock.Of<ObmeDor.Core.DomainModel.Pipelines.Transforms.Initial.IDataSupplierTransformSchema>());
        builder.RegisterInstance(Mock.Of<IDefaultSourceFilterProvider>()); // 068's DefaultSourceFilterProvider
        builder.RegisterInstance(Mock.Of<ISourceTableDescriptionsProvider>(p =>
            p.ReadTableDescriptions(It.IsAny<IConfiguredDataSource>(), It.IsAny<IReadOnlyList<VirtualTableId>>(), It.IsAny<CancellationToken>())
            == Task.FromResult<IEnumerable<SourceTableDescription>>(new[] { new SourceTableDescription(table, "All customers", "Customers") })));
        var dataSource = new Mock<IConfiguredDataSource> { DefaultValue = DefaultValue.Mock };
        dataSource.Setup(d => d.GetCapabilitiesAsync(It.IsAny<CancellationToken>())).Returns(async () =>
        {
            await Task.Delay(50);
            return Mock.Of<IDataSourceCapabilities>();
        });

        var pipeline = await builder.Build().Resolve<IOldPipelineFactory>()
            .CreateSourcePipeline(Mock.Of<IReadOnlyModel>(m => m.DataSources == new IConfiguredDataSource[0] && m.AllPipelines == new IPipeline[0]), dataSource.Object, table, CancellationToken.None);

        Assert.Equal("Customers", pipeline.Name.Display.DefaultCultureValue);
        Assert.Equal("All customers", pipeline.Description.DefaultCultureValue);
    }
}
