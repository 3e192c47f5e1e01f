/*
 * Runs AddTruncatedDateColumnsForNewSelectedColumnsJob on a two-step pipeline. The first step's
 * schema has a DateTime OrderDate column that is being newly selected, and the second step's
 * schema, which is also the pipeline schema, has no setups. The test checks that the updater is
 * asked exactly once to add a truncated column for it at the first step.
 */
using System.Threading;
using Moq;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;
using ObmeDor.Core.DomainModel.Workers;
using ObmeDor.Core.Relational;
using Serilog.Core;
using Xunit;

namespace ObmeDor.Core.Tests;

public class AddTruncatedDateColumnsForNewSelectedColumnsJobTests
{
    [Fact]
    public void A_newly_selected_date_time_column_that_a_later_step_aggregates_away_gets_a_truncated_column_in_the_first_step()
    {
        var orderDateId = new ColumnId("OrderDate");
        var orderDate = Mock.Of<IColumn>(c => c.Id == orderDateId && c.DataType == new DateTimeDataType());
        var loaderStep = Mock.Of<IStep>(s => s.GetSchema() == Mock.Of<IPipelineTableSchema>(schema => schema[orderDateId] == orderDate));
        var aggregateStep = Mock.Of<IStep>(s => s.GetSchema() == Mock.Of<IPipelineTableSchema>());
        // The pipeline's Schema is the very object returned by the last step's GetSchema.
        var pipeline = Mock.Of<IPipeline>(p => p.Steps == new[] { loaderStep, aggregateStep } && p.Schema == aggregateStep.GetSchema());
        var changes = Mock.Of<IColumnSelectionChanges>(c => c.ColumnsToBeAdded == new[] { orderDate });
        var updater = new Mock<IAddTruncatedDateColumnUpdater>();

        var job = new AddTruncatedDateColumnsForNewSelectedColumnsJob(changes, pipeline, updater.Object);
        // Wait blocks until the job ends, and rethrows a failure wrapped in AggregateException.
        job.RunAsync(Logger.None, CancellationToken.None).Wait();

        // The new column's id can be any value. The call must name the loader step and OrderDate's
        // id.
        updater.Verify(u => u.AddTruncatedDateColumn(pipeline, loaderStep, orderDateId, It.IsAny<ColumnId>()), Times.Once);
        Assert.Single(job.AddedTruncatedDateColumns);
    }
}
