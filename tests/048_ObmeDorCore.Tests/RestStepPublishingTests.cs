/*
 * Resolves REST step services from ModellerContainer, with chosen dependencies replaced by Moq
 * objects, and checks what reaches the warehouse and the settings summary. The publishing test
 * captures the id and schema passed to CreateTable through a callback. It then checks the key and
 * value columns and that the same id is recorded in the published REST tables repository. The
 * summary test summarizes one custom-endpoint setting twice, differing only in its URL, and
 * compares both the summary's fields and the clean JSON of the two summaries.
 */
using System.Linq;
using System.Threading;
using Moq;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Steps.Rest;
using ObmeDor.Core.DomainModel.Pipelines.Steps.Rest.Publishing;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;
using ObmeDor.SummaryModel;
using Pelvazo.JsonSerialization;
using Serilog;
using Xunit;
using IRestResultTablePublisher = ObmeDor.Core.DomainModel.Pipelines.Steps.Rest.Publishing.IRestResultTablePublisher;

namespace ObmeDor.Core.Tests;

/// <summary>
/// A REST step's warehouse side as the container builds it: publishing creates the step's result table from its
/// endpoint settings, and the pipeline's settings summary (which says whether the warehouse table is stale) carries the
/// step's endpoint configuration. The warehouse (SQL Server) stands in.
/// </summary>
public class RestStepPublishingTests
{
    [Fact]
    public void Publishing_a_geocoding_step_creates_its_result_table_keyed_on_the_location_with_the_coordinates_beside_it()
    {
        var builder = ModellerContainer.Builder();
        // The repository reports that no table exists for any pipeline and step, and with that the
        // test expects Publish to create one.
        var repository = Mock.Of<IPublishedRestTablesRepository>(r =>
            r.GetExistingTable(It.IsAny<IPipeline>(), It.IsAny<IRestStep>(), It.IsAny<CancellationToken>()) == ExistingRestTableStatus.DoesNotExist);
        // The factory returns this same repository for any executor, so the SetRestTable
        // verification below sees the call that Publish makes.
        builder.RegisterInstance(Mock.Of<IPublishedRestTablesRepositoryFactory>(f => f.CreateRepository(It.IsAny<IWarehouseCommandExecutor>()) == repository));
        builder.RegisterInstance(Mock.Of<IWarehouseTableSchemaComparer>()); // 069's (the warehouse engine); no table exists here
        var container = builder.Build();
        var warehouse = new Mock<IWarehouseCommandExecutor>();
        // Both are filled by the CreateTable callback and stay null if Publish never creates a
        // table, which the NotNull assert catches.
        WarehouseTableSchema created = null;
        ITableId createdId = null;
        // The callback deconstructs the id and schema into the two captured locals and discards
        // the logger and token.
        warehouse.Setup(w => w.CreateTable(It.IsAny<ITableId>(), It.IsAny<WarehouseTableSchema>(), It.IsAny<ILogger>(), It.IsAny<CancellationToken>()))
            .Callback<ITableId, WarehouseTableSchema, ILogger, CancellationToken>((id, schema, _, _) => (createdId, created) = (id, schema));
        var step = Mock.Of<IRestStep>(s => s.RestSettings == RestSettings.New()); // a new step calls the geocoder

        container.Resolve<IRestResultTablePublisher>()
            .Publish(Mock.Of<IPipeline>(), step, warehouse.Object, ModelProcessOptions.Default, Serilog.Core.Logger.None, CancellationToken.None);

        Assert.NotNull(created);
        Assert.Equal(new[] { "location" }, created.KeyColumns().Select(c => c.Name));
        // Leaving out the key and the unhashed copy of location, whose name comes from
        // RestResultSchemaHelper, the value columns must be exactly latitude then longitude, in
        // this order.
        Assert.Equal(new[] { "latitude", "longitude" }, created.Columns.Where(c => !c.IsKey && c.Name != RestResultSchemaHelper.GetUnhashedColumnName("location")).Select(c => c.Name));
        // Every non-key column must be nullable, the unhashed location copy included.
        Assert.All(created.Columns.Where(c => !c.IsKey), c => Assert.True(c.IsNullable));
        // The cast turns the captured ITableId into RestResultTableId. It throws, and fails the
        // test, if Publish created the table under another id type.
        Mock.Get(repository).Verify(r => r.SetRestTable(It.IsAny<IPipeline>(), step, (RestResultTableId)createdId));
    }

    [Fact]
    public void A_custom_endpoints_settings_summary_names_its_url_and_parameters_and_changes_with_the_url()
    {
        var builder = ModellerContainer.Builder();
        builder.RegisterInstance(Mock.Of<IReadOnlyModel>()); // the model the run works on
        builder.RegisterInstance(Mock.Of<IPipelineReferenceFactory>()); // 068's ModellerModule registers the model's
        builder.RegisterInstance(Mock.Of<ICommonOutputStepTemplateReferenceHydrater>()); // 068's too
        var container = builder.Build();
        // The summary provider is resolved as its concrete class, not through an interface.
        var summaries = container.Resolve<WarehouseTransformSettingSummaryProvider>();
        var custom = CustomRestConfiguration.New() with
        {
            Url = "https://example.test/score",
            QueryParameters = new[]
            {
                new CustomQueryParameter("format", new QueryLiteralValue("json")),
                new CustomQueryParameter("q", new QueryColumnValue(new LocalColumnReference(new ColumnId("addr"), new DisplayName("Address"), new DatabaseName("Address")))),
            },
        };
        var settings = RestSettings.New() with { RestEndpointType = RestEndpointType.Custom, CustomRestConfiguration = custom };

        // IsType checks that a REST setting yields a RestTransformSettingSummary and also returns
        // it with that type.
        var summary = Assert.IsType<RestTransformSettingSummary>(summaries.SummarizeSettings(settings, Mock.Of<IPipeline>(), null));
        // Only the URL differs from the first call, so any difference between the two summaries
        // comes from the URL.
        var moved = summaries.SummarizeSettings(settings with { CustomRestConfiguration = custom with { Url = "https://example.test/v2/score" } }, Mock.Of<IPipeline>(), null);

        Assert.Equal("Custom", summary.RestEndpointType);
        var configuration = Assert.IsType<CustomConfigurationSummary>(summary.Configuration);
        Assert.Equal("https://example.test/score", configuration.Url);
        // A literal parameter carries its value and no column. A column-bound one carries the
        // column id addr, not the display or database name Address. The comparison relies on the
        // summaries' value equality.
        Assert.Equal(new[] { new CustomQueryParameterSummary("format", "json", null), new CustomQueryParameterSummary("q", null, "addr") }, configuration.QueryParameters);
        // The clean JSON of the two summaries must differ, so moving the URL changes the settings
        // summary.
        Assert.False(summary.PelvazoToCleanJson().JsonEqual(moved.PelvazoToCleanJson()));
    }
}
