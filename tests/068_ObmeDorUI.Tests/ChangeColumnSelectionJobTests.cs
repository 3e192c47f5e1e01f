/*
 * Builds a ChangeColumnSelectionJobFactory from its real sub-job factories over mocked workers and
 * checks that one added column passes through the whole job. The pipeline, the changes, the
 * validator and the date-relationship job are mocked so that every stage can finish. The test runs
 * the job once, then checks that the updater got the changes and that lookups and analytics got
 * exactly the new column's id.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Moq;
using ObmeDor.Core.DataSources;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.DomainModel.Validation;
using ObmeDor.Core.DomainModel.Validation.Model;
using ObmeDor.Core.DomainModel.Workers;
using ObmeDor.Core.Jobs;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Relational.Profiling;
using ObmeDor.UI.Jobs;
using Serilog.Core;
using Xunit;

namespace ObmeDor.UI.Tests
{
    public class ChangeColumnSelectionJobTests
    {
        // The change-column-selection command's runner builds the job through this factory: validation, then the
        // selection update, then the new columns' processing (source lookups, analytics, truncated dates, date
        // relationships). Here a pipeline-loader pipeline gains one column.
        [Fact]
        public async Task A_column_selection_change_updates_the_selection_then_imports_lookups_and_populates_analytics_for_the_new_column()
        {
            // The single added column's id; lookups and analytics must later receive the sequence
            // containing only this id.
            var newColumn = new ColumnId("Amount");
            // One column is added and none removed, so the new-column stages see exactly one id.
            var changes = Mock.Of<IColumnSelectionChanges>(c =>
                c.ColumnsToBeAdded == new[] { Mock.Of<IColumn>(col => col.Id == newColumn) } &&
                c.ColumnsToBeRemoved == new ColumnId[0]);
            // DefaultValue.Mock makes any member not set up return a further mock instead of null,
            // so the parts of the job that read other pipeline members get usable objects.
            var pipeline = new Mock<IPipeline<ILoaderWithColumnSelection>>{ DefaultValue = DefaultValue.Mock };
            pipeline.Setup(p => p.Loader).Returns(Mock.Of<IFromPipelineLoader>());
            // Every pipeline has its loader's first step; the truncated dates job reads that step's schema.
            pipeline.Setup(p => p.Steps).Returns(new[] { new Mock<IStep> { DefaultValue = DefaultValue.Mock }.Object });

            // The validator returns an empty parallel query, so there are no validation findings
            // and the job goes on to the selection update.
            var validator = Mock.Of<IValidator>(v => v.Validate(It.IsAny<IRuleSet>(), It.IsAny<CancellationToken>()) == new IValidationResult[0].AsParallel());
            var updater = new Mock<IChangeColumnSelectionUpdater>();
            var lookups = new Mock<ISourceLookupsImporter>();
            var analytics = new Mock<IColumnSelectionAnalyticsPopulator>();
            // The date-relationship job is stubbed to complete at once and report Finished with
            // Success.
            var dateRelationships = new Mock<IValidatingRelationshipDetectionJob<IRelationshipDetectionJob>>();
            dateRelationships.Setup(j => j.RunAsync(It.IsAny<Serilog.ILogger>(), It.IsAny<CancellationToken>())).Returns(Task.CompletedTask);
            dateRelationships.Setup(j => j.State).Returns(JobState.Finished);
            dateRelationships.Setup(j => j.Result).Returns(JobResult.Success);
            // The stubbed job is handed back for any candidates provider, so the test builds no
            // date candidates of its own.
            var relationships = Mock.Of<IValidatingRelationshipDetectionJobFactory>(f =>
                f.CreateDateJob(It.IsAny<ICandidatesProvider<IDateRelationshipDetectionCandidate>>()) == dateRelationships.Object);

            // The update, truncated-date, lookup and analytics stages are real factories around
            // the mocked workers, so the calls verified below pass through the job's own code; the
            // warehouse rule set and the data source model updater are bare mocks.
            var factory = new ChangeColumnSelectionJobFactory(
                new ValidationJobFactory(Mock.Of<IValidationLogPropertiesBuilder>(), validator, Mock.Of<IValidationTaskFailureContextGenerator>()),
                Mock.Of<IWarehouseUsageRuleSet>(),
                relationships,
                Mock.Of<IDataSourceModelUpdater>(),
                new UpdateColumnSelectionJobFactory(updater.Object),
                new AddTruncatedDateColumnsForNewSelectedColumnsJobFactory(Mock.Of<IAddTruncatedDateColumnUpdater>()),
                new ImportSourceLookupsForNewSelectedColumnsJobFactory(lookups.Object),
                new PopulateAnalyticsForNewSelectedColumnsJobFactory(analytics.Object));

            var job = factory.CreateJob(pipeline.Object, changes);
            // Logger.None discards the job's log output; the job is awaited to the end before
            // anything is asserted.
            await job.RunAsync(Logger.None, CancellationToken.None);

            Assert.Equal(JobResult.Success, job.Result);
            // The updater must get the very changes and pipeline objects that were passed to
            // CreateJob.
            updater.Verify(u => u.UpdateColumnSelection(changes, pipeline.Object), Times.Once);
            // The pipeline argument is not checked here, but the ids must be exactly the new
            // column, with no more and no fewer.
            lookups.Verify(l => l.ImportForColumns(It.IsAny<IPipeline>(), It.Is<IReadOnlyList<ColumnId>>(ids => ids.SequenceEqual(new[] { newColumn })), It.IsAny<CancellationToken>()), Times.Once);
            // Unlike lookups, analytics must be given the same pipeline object.
            analytics.Verify(a => a.PopulateColumnAnalytics(pipeline.Object, It.Is<IEnumerable<ColumnId>>(ids => ids.SequenceEqual(new[] { newColumn })), It.IsAny<CancellationToken>()), Times.Once);
            dateRelationships.Verify(j => j.RunAsync(It.IsAny<Serilog.ILogger>(), It.IsAny<CancellationToken>()), Times.Once);
        }
    }
}
