/*
 * Checks that a parallel aggregate job cancels a child whose dependency failed instead of running
 * it. Each pipeline body adds its name to the shared _ran list, taking a lock, and then throws if
 * asked to, so the list shows exactly which bodies executed. PipelinesJob feeds PipelineJob
 * definitions into ParallelAggregateJob with the Fail error behaviour. Each definition takes its
 * dependencies from its constructor.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using GarmeFen.Core.Settings.New;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Jobs;
using Serilog.Core;
using Xunit;

namespace ObmeDor.Core.Tests
{
    public class ProcessPlanTests
    {
        /// <summary>
        /// Every setting lookup returns "2", so the degree-of-parallelism setting built on this
        /// store always reads that value. Writes and removals do nothing.
        /// </summary>
        private class SettingsStore : ISystemSettingsStore
        {
            public string GetSetting(ISetting setting) => "2";
            public void RemoveSetting(string key) { }
            public void ChangeSettings(Action<ISettingWriter> doChanges) { }
        }

        private class PipelineJob(IJob job, params IJob[] dependencies) : IParallelJobDefinition
        {
            public IJob Job => job;
            public IEnumerable<IJob> Dependencies => dependencies;
            public IEnumerable<IJobConstraint> Constraints => [];
            public JobErrorBehavior ParallelErrorBehavior => JobErrorBehavior.Fail;
        }

        private class PipelinesJob(params IParallelJobDefinition[] children) : ParallelAggregateJob(new DegreeOfParallelismSetting(new SettingsStore()))
        {
            protected override IEnumerable<IParallelJobDefinition> Children => children;
            public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.Fail;
        }

        /// <summary>
        /// Pipeline bodies may run on parallel threads, so every addition to this list goes through
        /// the lock in Pipeline.
        /// </summary>
        private readonly List<string> _ran = new();

        private IJob Pipeline(string name, bool fails = false) => JobBuilder.Create(() =>
        {
            lock (_ran) _ran.Add(name);
            if (fails) throw new InvalidOperationException(name);
        });

        [Fact]
        public void PipelineWhoseDependencyFailedIsCanceledNotRun()
        {
            IJob customer = Pipeline("Customer", fails: true), sales = Pipeline("Sales");
            // Sales is listed first but depends on customer, so the plan has to order children by
            // dependency, not by list position.
            var plan = new PipelinesJob(new PipelineJob(sales, customer), new PipelineJob(customer));

            Assert.ThrowsAny<Exception>(() => plan.Run(Logger.None, CancellationToken.None));

            // Only Customer ran, so Sales never reached its body.
            Assert.Equal(new[] { "Customer" }, _ran);
            Assert.Equal(JobResult.Canceled, sales.Result);
            Assert.NotEqual(JobResult.Success, plan.Result);
        }
    }
}
