/*
 * Feeds PipelineColumnsViewModelFactory a pipeline mock with three integer columns, one key and a
 * judge that marks one column as a system column. It checks the names, key flags and system flags
 * of the output view models in the order they come back.
 */
using System.Linq;
using Moq;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.Relational;
using ObmeDor.UI.Models.Pipeline;
using Xunit;

namespace ObmeDor.UI.Tests;

public class PipelineColumnsViewModelFactoryTests
{
    [Fact]
    public void A_pipelines_output_columns_are_listed_by_name_with_its_keys_and_system_columns_marked()
    {
        var loader = Mock.Of<ILoader>();
        var pipeline = Mock.Of<IPipeline>(p => p.Loader == loader
            && p.Keys == new[] { new ColumnId("Id") }
            && p.Schema == new PipelineTableSchema(new IColumn[]
            {
                new Column(new ColumnId("Name"), new DisplayName("Name"), new IntegerDataType()),
                new Column(new ColumnId("RowId"), new DisplayName("Row"), new IntegerDataType()),
                new Column(new ColumnId("Id"), new DisplayName("Customer"), new IntegerDataType()),
            }));
        // Only RowId with this exact loader is set up as a system column; every other call gets
        // the mock's default false.
        var judge = Mock.Of<IIsSystemColumnJudge>(j => j.IsSystemColumn(new ColumnId("RowId"), loader) == true);

        var columns = new PipelineColumnsViewModelFactory(judge).GetOutputColumnViewModels(pipeline).ToList();

        // Schema order is Name, RowId, Id, but the list comes back sorted by display name:
        // Customer, Name, Row.
        Assert.Equal(new[] { "Customer", "Name", "Row" }, columns.Select(c => c.Name));
        // Only the Customer entry (ColumnId Id) is flagged as a key.
        Assert.Equal(new[] { true, false, false }, columns.Select(c => c.IsKey));
        Assert.Equal(new[] { false, false, true }, columns.Select(c => c.IsSystemColumn));
    }
}
