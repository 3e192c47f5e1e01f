/*
 * Drives StepSqlPreviewer twice over a two-step pipeline to show how the input table for a step's
 * SQL is chosen: the first step reads the loader job's table, and the next step reads the
 * preceding step's preview table. For each preview, the step's preview job is run and token
 * replacers are built from the input table and the job's table. The statement is then executed
 * through the context's command executor, and the rows are wrapped by the sampled-table factory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Moq;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Preview;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Relational.Query;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;
using ObmeDor.UI.Controllers.Helper.PipelineStepSqlPreview;
using Xunit;

namespace ObmeDor.UI.Tests;

public class StepSqlPreviewerTests
{
    [Fact]
    public void A_steps_sql_runs_against_the_previous_steps_table_or_for_the_first_step_the_loaders_table_and_comes_back_sampled()
    {
        var first = Mock.Of<IStep>(s => s.Id == Guid.NewGuid());
        var second = Mock.Of<IStep>(s => s.Id == Guid.NewGuid());
        var pipeline = new Mock<IPipeline>();
        // Steps gives the order that decides which step is the previous one, while the indexer
        // lets the previewer look a step up by its id.
        pipeline.Setup(p => p.Steps).Returns(new[] { first, second });
        pipeline.Setup(p => p[first.Id]).Returns(first);
        pipeline.Setup(p => p[second.Id]).Returns(second);
        var executor = new Mock<IWarehouseCommandExecutor>();
        var context = Mock.Of<IWarehouseOperationContext>(c => c.CommandExecutor == executor.Object);
        var loaderTable = Mock.Of<ITableId>();
        var firstStepTable = Mock.Of<ITableId>();
        var jobTable = Mock.Of<ITableId>();
        // Every run returns this one job. Its LoaderJob.TableId is what the first step reads, and
        // its TableId is the output table handed to the replacer factory.
        var job = Mock.Of<IPreviewPipelineStepJob>(j => j.TableId == jobTable && j.LoaderJob.TableId == loaderTable
                                                         && j.PreviewJobGroups == Enumerable.Empty<PreviewJobGroup>());
        var runner = new Mock<IPreviewPipelineStepJobRunner>();
        runner.Setup(r => r.RunJob(pipeline.Object, It.IsAny<IStep>(), SourcePreviewSize.Regular, true, It.IsAny<IReadOnlyList<IPipelineReference>>(), It.IsAny<CancellationToken>()))
              .ReturnsAsync(job);
        // Only the first step's preview table is set up, since it is the only step with a
        // successor in this pipeline.
        var tableIds = Mock.Of<IPipelinePreviewTableIds>(t => t.GetStepTableId(pipeline.Object, first, executor.Object) == firstStepTable);
        var inputTables = new List<ITableId>();
        var replacers = new Mock<IStepSqlPreviewTokenReplacerFactory>();
        // The callback records each replacer request's input table in call order, giving the
        // sequence asserted below. The replacers are empty, and the executor matches only the
        // untouched statement text, so any rewrite of the SQL would break the result check.
        replacers.Setup(r => r.Create(pipeline.Object, It.IsAny<ITableId>(), jobTable))
                 .Callback((IPipeline _, ITableId input, ITableId _) => inputTables.Add(input))
                 .Returns(Enumerable.Empty<ISqlTokenReplacer>());
        var rows = Mock.Of<IDataTable>();
        executor.Setup(e => e.ExecuteTableQuery(It.Is<QStatementQuery>(q => q.Statement == "select * from {source}"), It.IsAny<CancellationToken>()))
                .Returns(rows);
        var sampled = new SampledDataTable(rows, Array.Empty<IPipeline>());
        var sampledFactory = Mock.Of<IPipelinePreviewSampledDataTableFactory>(f =>
            f.Create(rows, It.IsAny<IReadOnlyList<IPipeline>>(), It.IsAny<IEnumerable<string>>()) == sampled);
        var previewer = new StepSqlPreviewer(context, tableIds, runner.Object, replacers.Object, sampledFactory, Mock.Of<ITableIdGeneratorFactory>());
        var sql = Mock.Of<ITokenizedSqlStatement>(s => s.Statement == "select * from {source}" && s.Tokens == Array.Empty<IPipelineReference>());

        // .Result blocks on each preview in turn, so the recorded input tables follow step order.
        var (firstResult, _) = previewer.Preview(pipeline.Object, first.Id, sql, SourcePreviewSize.Regular, true, CancellationToken.None).Result;
        var (secondResult, _) = previewer.Preview(pipeline.Object, second.Id, sql, SourcePreviewSize.Regular, true, CancellationToken.None).Result;

        Assert.Same(sampled, firstResult);
        Assert.Same(sampled, secondResult);
        // The first step reads the loader's table and the second reads the first step's preview
        // table.
        Assert.Equal(new[] { loaderTable, firstStepTable }, inputTables);
        // The second preview runs the job for that step and passes the statement's tokens through
        // unchanged.
        runner.Verify(r => r.RunJob(pipeline.Object, second, SourcePreviewSize.Regular, true, sql.Tokens, It.IsAny<CancellationToken>()));
    }
}
