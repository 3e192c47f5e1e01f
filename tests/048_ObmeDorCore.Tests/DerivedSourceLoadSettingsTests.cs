using Moq;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.IncrementalLoad.Auto;
using ObmeDor.Core.Relational;
using Xunit;

namespace ObmeDor.Core.Tests;

/// <summary>
/// A loader's source load settings as the container's provider derives them (the settings the load plan
/// resolver reads): an automatic load tracks the modified-date column, keeps its active range on the created-date
/// column and synchronizes the deletes the table has.
/// </summary>
public class DerivedSourceLoadSettingsTests
{
    [Fact]
    public void An_automatic_load_tracks_the_modified_column_within_the_created_columns_active_range()
    {
        var container = ModellerContainer.Builder().Build();
        var schema = new PipelineTableSchema(new IColumn[]
        {
            new Column(new DisplayName("Id"), new IntegerDataType()),
            new Column(new DisplayName("CreatedAt"), new DateTimeDataType()),
            new Column(new DisplayName("ModifiedAt"), new DateTimeDataType()),
        });
        var loader = Mock.Of<IFromDataSourceLoader>(l => l.SourceLoadType == SourceLoadType.Auto && l.IsFilterable &&
            l.Keys == new[] { new ColumnId("Id") } &&
            l.AutoLoadSettings == new AutoLoadSettings("CreatedAt", "ModifiedAt", true, ActiveDataRange.OneYear));

        var settings = container.Resolve<IDerivedSourceLoadSettingsProvider>()
            .GetSettings(loader, schema, schema, new IncrementalLoadTimestampColumnSettings());

        Assert.Equal(new IncrementalLoadTimestampColumnSettings("ModifiedAt", TimestampComparisonOperator.GreaterThan, ""),
            settings.IncrementalLoadSettings);
        Assert.Equal(new ActiveRange("CreatedAt", ActiveRangeSpan.OneYear), settings.ActiveRange);
        Assert.Equal(DeleteHandlingStrategy.EnforceDeletes, settings.DeleteHandlingStrategy);
        Assert.Equal(DataLoadingStrategy.AlwaysLoad, settings.DataLoadingStrategy);
        Assert.Null(settings.PartitionLoadSettings);
    }
}
