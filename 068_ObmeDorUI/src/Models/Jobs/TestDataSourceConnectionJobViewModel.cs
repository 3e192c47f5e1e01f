/*
 * Shows the data source connection test as a tree node with the TestDataSource code. Each failed
 * connection check becomes an error message.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using ObmeDor.Core.Jobs;
using ObmeDor.Core.Source;
using ObmeDor.UI.Jobs;
using ObmeDor.UICore.JobViewModels;
using Pelvazo.Time.Formatting.TimeFormatter;

namespace ObmeDor.UI.Models.Jobs
{
    [ExcludeFromCodeCoverage]
    internal class TestDataSourceConnectionJobViewModel : JobViewModel
    {
        private ITestDataSourceConnectionJob _job;

        public TestDataSourceConnectionJobViewModel(ITestDataSourceConnectionJob job, ITimeFormatter timeFormatter)
            : base(job, timeFormatter)
        {
            _job = job;
        }

        /// <inheritdoc />
        public override string Id
        {
            get { return GetType().ToString(); }
        }

        /// <inheritdoc />
        public override Enum Code
        {
            get { return AddPipelinesJobCode.TestDataSource; }
        }

        /// <inheritdoc />
        public override IEnumerable<IJobMessageViewModelTreeNode> Messages
        {
            get
            {
                // Messages appear only when the job ended in Error and results exist. A job with
                // any other result produces none, even if some individual results failed.
                if (_job.Result == JobResult.Error && _job.TestConnectionResults != null)
                {
                    foreach (TestConnectionResult result in _job.TestConnectionResults.Results.Where(r => r.ResultType == Core.Actions.ActionResultType.Failed))
                    {
                        // Each message Id appends the result's Key, so every failed check gets its
                        // own entry. The text is the result's own message.
                        yield return new JobMessageViewModel(Id + "TestConnectionFailed" + result.Key, new JobMessage(JobMessageType.Error, result.Message));
                    }
                }
            }
        }
    }
}
