/*
 * Checks the cube step of a model process and several validation rules. A helper builds a cube
 * process job around a mocked processor factory and an in-cloud setting. The job tests run it and
 * check which processor calls were made and how a processor failure is kept. The rule tests build
 * single rules or rule sets over mocks and call Validate, which gives true, false or null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using GarmeFen.Core.Settings.New;
using Moq;
using ObmeDor.Core.Analytics;
using ObmeDor.Core.Cube;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Indexes;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.DomainModel.Validation;
using ObmeDor.Core.DomainModel.Validation.Analytics;
using ObmeDor.Core.DomainModel.Validation.Indexes;
using ObmeDor.Core.DomainModel.Validation.Model;
using ObmeDor.Core.DomainModel.Validation.Pipeline;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using WarehouseStatus = ObmeDor.Core.DomainModel.Validation.Model.WarehouseStatus;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.Jobs;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Warehouse;
using ObmeDor.CubeClient;
using Serilog.Core;
using Xunit;

namespace ObmeDor.Core.Tests
{
    /// <summary>The cube part of a model process, and rules written for the validation rule sets brought in.</summary>
    public class ProcessCubeAndModelRuleTests
    {
        /// <summary>
        /// The options request publish, process and backup with a full refresh. Only inCloud
        /// varies, so any difference in backup calls comes from that setting.
        /// </summary>
        private static (ProcessCubeJob Job, Mock<ICubeProcessor> Processor) CubeJob(bool inCloud)
        {
            var processor = new Mock<ICubeProcessor>();
            var factory = new Mock<ICubeProcessorFactory>();
            factory.Setup(f => f.CreateProcessor(It.IsAny<IReadOnlyList<IPipeline>>(), It.IsAny<CancellationToken>()))
                .Returns(Task.FromResult(processor.Object));
            var options = new CubeProcessOptions(ProcessDataLoadType.FullRefresh, PublishCube: true, ProcessCubeOffline: false, BackupCube: true, ProcessCube: true);
            // No pipelines are passed; the factory mock accepts any list.
            var job = new ProcessCubeJob(options, factory.Object, Array.Empty<IPipeline>(), Mock.Of<IIsInCloudSetting>(s => s.Value == inCloud));
            return (job, processor);
        }

        [Fact]
        public async Task ProcessCubeJobPublishesAndProcessesInOneCallAndSkipsTheBackupInTheCloud()
        {
            var (job, processor) = CubeJob(inCloud: true);

            await job.RunAsync(Logger.None, CancellationToken.None);

            Assert.Equal(JobResult.Success, job.Result);
            Assert.True(job.IsProcessingCube());
            processor.Verify(p => p.PublishAndProcessDatabase(It.IsAny<CubeProcessOptions>(), It.IsAny<Serilog.ILogger>(), It.IsAny<ICubeMessageLogger>(), It.IsAny<CancellationToken>()), Times.Once);
            // In the cloud the backup is never called, even though the options request it.
            processor.Verify(p => p.BackupDatabase(It.IsAny<Serilog.ILogger>(), It.IsAny<ICubeMessageLogger>(), It.IsAny<CancellationToken>()), Times.Never);
        }

        [Fact]
        public async Task ProcessCubeJobKeepsTheCubeServersFailureAndEndsInError()
        {
            var (job, processor) = CubeJob(inCloud: false);
            var failure = new InvalidOperationException("cube server down");
            // Makes the combined publish-and-process call fail with a known exception instance.
            processor.Setup(p => p.PublishAndProcessDatabase(It.IsAny<CubeProcessOptions>(), It.IsAny<Serilog.ILogger>(), It.IsAny<ICubeMessageLogger>(), It.IsAny<CancellationToken>()))
                .Throws(failure);

            await job.RunAsync(Logger.None, CancellationToken.None);

            // RunAsync completed without throwing, so the job caught the failure and kept the very
            // same exception instance.
            Assert.Same(failure, job.Exception);
            Assert.Equal(JobResult.Error, job.Result);
            // This job is not in the cloud, yet the backup is still not called, so the failure
            // stops the job before the backup.
            processor.Verify(p => p.BackupDatabase(It.IsAny<Serilog.ILogger>(), It.IsAny<ICubeMessageLogger>(), It.IsAny<CancellationToken>()), Times.Never);
        }

        /// <summary>
        /// The required version is always 2.0, the status's second argument is always true and its
        /// last is always null. Only ownership and the current version vary.
        /// </summary>
        private static WarehouseVersionIsTooOldValidationRule VersionRule(WarehouseOwnershipStatus ownership, string current) =>
            new(new ValidationContext(), Mock.Of<IWarehouseStatusChecker>(c =>
                c.WarehouseStatus == new WarehouseStatus(ownership, true, new Version(current), new Version("2.0"), null)));

        [Fact]
        public void AnOlderWarehouseOfThisModelNeedsAnUpgradeButAnotherModelsIsNotJudged()
        {
            // A warehouse this model can own, at version 1.5 against the required 2.0, fails with
            // WarehouseNeedsUpgrade.
            Assert.False(VersionRule(WarehouseOwnershipStatus.CanOwn, "1.5").Validate());
            Assert.Equal(ValidationCode.WarehouseNeedsUpgrade, VersionRule(WarehouseOwnershipStatus.CanOwn, "1.5").Code);
            // When another model occupies the warehouse, Validate returns null: the rule gives no
            // verdict.
            Assert.Null(VersionRule(WarehouseOwnershipStatus.Occupied, "1.5").Validate());
        }

        [Fact]
        public void TheCubeNameRulePassesACubeOfThisModelAndFailsAnotherModels()
        {
            var model = Mock.Of<IReadOnlyModel>();
            var executor = new Mock<ICubeCommandExecutor>();
            var rules = new CubeUsageRuleSet(model, Mock.Of<IModelConnectionProvider>(c => c.ModelServer == Mock.Of<ObmeDor.Core.ModelServers.ILegacyModelServer>()),
                Mock.Of<ObmeDor.Core.DomainModel.Validation.ModelServers.ICubeServerRuleSet>(),
                Mock.Of<ICubeConnectionProvider>(p => p.CreateCommandExecutor(model) == executor.Object), Mock.Of<IWarehouseOnlyModelJudge>());
            // The rule is picked by its code, so the test does not depend on where it sits in the
            // set.
            var rule = rules.Rules.First(r => ValidationCode.CubeNameUsedByAnotherModel.Equals(r.Code));

            // The same rule is validated again after the setup changes, so it asks the executor
            // each time. Owned passes and Unowned fails.
            executor.Setup(e => e.CheckCubeStatus()).Returns(CubeStatus.Owned);
            Assert.True(rule.Validate());
            executor.Setup(e => e.CheckCubeStatus()).Returns(CubeStatus.Unowned);
            Assert.False(rule.Validate());
        }

        [Fact]
        public void AColumnListedTwiceInAnIndexFailsTheUniqueColumnsRule()
        {
            var id = ColumnId.New();
            var column = Mock.Of<IPipelineIndexColumn>(c => c.Column.ColumnId == id);
            var index = Mock.Of<IPipelineIndex>(i => i.Name == "IX_Sales" && i.Columns == new[] { column, column });
            // Groups the index's columns by column id. The duplicate column gives one group with
            // two entries.
            var lookup = index.Columns.ToLookup(c => c.Column.ColumnId);

            // The rule fails because the column's id appears twice in the lookup.
            Assert.False(new PipelineIndexColumnsUniqueRule(new ValidationContext(), lookup, index, column).Validate());
        }

        [Fact]
        public void ATrackChangesPipelineOnlyTakesSumMeasures()
        {
            // The case under test: a track-changes materialization with its measure group enabled.
            var pipeline = Mock.Of<IPipeline>(p => p.Analytics.MeasureGroupEnabled == true && p.MaterializationMode == PipelineMaterializationMode.TrackChanges);
            var measure = Mock.Of<IColumnWithAnalytics>(c => c.MeasureAnalytics.Enabled == true && c.MeasureAnalytics.AggregationType == MeasureAggregationType.Average);
            var ruleSet = new CubeColumnAnalyticsRuleSet(Mock.Of<IAllMeasureNamesProvider>(), Mock.Of<IModelConnectionProvider>(), null,
                Mock.Of<IIsDataTypeSupportedInCubeColumnJudge>(), Mock.Of<IHistoryStepProvider>(), null);

            // The arguments this rule does not use are null, and the rule is chosen by its code.
            var rule = ruleSet.GetRules(new ValidationContext { Pipeline = pipeline }, null, measure, null, null, null, null, null, null)
                .First(r => ValidationCode.MeasureAggregationNotSupportedForMaterializationMode.Equals(r.Code));

            // A measure with Average aggregation fails on a track-changes pipeline.
            Assert.False(rule.Validate());
        }
    }
}
