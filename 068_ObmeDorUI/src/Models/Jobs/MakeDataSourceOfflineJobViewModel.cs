/*
 * Builds the job tree for taking a data source offline. A root node takes its state from the job
 * and has two children, one for testing the connection and one for saving the data source
 * resource, in that order. Its messages are drawn from the validation sub-job.
 */
using System.Collections.Generic;
using System.Linq;
using ObmeDor.Core.Jobs;
using ObmeDor.UI.Jobs;
using ObmeDor.UI.Models.Jobs.Solution;
using ObmeDor.UICore;
using ObmeDor.UICore.JobViewModels;
using Pelvazo.Time.Formatting.TimeFormatter;

namespace ObmeDor.UI.Models.Jobs
{
    internal class MakeDataSourceOfflineJobViewModel : JobViewModelTreeNode, IJobViewModelTreeRootNode
    {
        private IMakeDataSourceOfflineJob _job;
        private ITimeFormatter _timeFormatter;
        private IValidationMessageProvider _messageProvider;

        public MakeDataSourceOfflineJobViewModel(IMakeDataSourceOfflineJob job, ITimeFormatter timeFormatter, IValidationMessageProvider messageProvider)
            : base(new JobStateProvider(job))
        {
            _job = job;
            _timeFormatter = timeFormatter;
            _messageProvider = messageProvider;
        }

        public override IEnumerable<IJobViewModelTreeNode> ChildJobs
        {
            get
            {
                yield return new TestDataSourceConnectionJobViewModel
                    (_job.TestDataSourceConnectionJob, _timeFormatter);
                yield return new SaveDataSourceResourceJobViewModel
                    (_job.SaveDataSourceResourceJob, _timeFormatter);
            }
        }

        public override IEnumerable<IJobMessageViewModelTreeNode> Messages
        {
            get
            {
                // Each validation error becomes a warning whose text comes from the message
                // provider. Its Id is the type name, then ValidationErrors, then the error's
                // position, so the first error's Id ends in ValidationErrors0.
                return _job.ValidateDataSourceJob.Errors.Select
                    ((error, pos) => new JobMessageViewModel
                                        (GetType().ToString() + "ValidationErrors" + pos,
                                         new JobMessage
                                             (JobMessageType.Warning,
                                              _messageProvider.GetMessage
                                                  (error))));
            }
        }
    }
}
