/*
 * Builds the job tree for deploying reporting calculations. The main node picks either a deploy
 * child or a clear child for user calculations, then adds a system-calculation sync child when
 * that job exists, and shows its errors as warnings. Two helper types stand for per-calculation
 * entries: a placeholder node that reads as finished and successful, and an error message whose
 * children list one failure's errors. Both take a number that keeps their Ids distinct among
 * siblings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using ObmeDor.Core.Cube;
using ObmeDor.Core.DomainModel.Validation;
using ObmeDor.Core.Jobs;
using ObmeDor.UI.Jobs;
using ObmeDor.UI.Localization;
using ObmeDor.UICore.JobViewModels;
using Pelvazo.Time.Formatting.TimeFormatter;

namespace ObmeDor.UI.Models.Jobs
{
    public class DeployReportingCalculationsJobViewModel : JobViewModel
    {
        private readonly ISyncReportingCalculationsJob _job;
        private readonly ITimeFormatter _timeFormatter;

        public DeployReportingCalculationsJobViewModel(ISyncReportingCalculationsJob job, ITimeFormatter timeFormatter)
            : base(job, timeFormatter)
        {
            _timeFormatter = timeFormatter;
            _job = job;
        }

        public override string Id
        {
            get
            {
                return GetType().ToString();
            }
        }

        public override Enum Code
        {
            get
            {
                return ProcessModelJobCode.DeployReportingCalculations;
            }
        }

        /// <summary>
        /// Overriding this makes this node's errors display at warning level.
        /// </summary>
        protected override ErrorDisplayType DisplayErrorsAs
        {
            get
            {
                return ErrorDisplayType.Warning;
            }
        }

        public override IEnumerable<IJobViewModelTreeNode> ChildJobs
        {
            get
            {
                // Deploy is chosen when DeployCalculations is set or no clear job exists. The
                // clear child is shown only when deploy is off and a clear job is present. For
                // example, DeployCalculations false with a null clear job still yields the deploy
                // child.
                if (_job.DeployCalculations || _job.ClearUserReportingCalculationsJob == null) {
                    yield return new DeployUserReportingCalculationsJobViewModel
                        (_job.DeployUserReportingCalculationsJob, _timeFormatter);
                } else {
                    yield return new ClearUserReportingCalculationsJobViewModel
                        (_job.ClearUserReportingCalculationsJob, _timeFormatter);
                }

                // The system sync child is optional and comes second when present, so this node
                // has one or two children.
                if (_job.SyncSystemReportingCalculationsJob != null) {
                    yield return new SyncSystemReportingCalculationsJobViewModel
                        (_job.SyncSystemReportingCalculationsJob, _timeFormatter);
                }
            }
        }
    }

    /// <summary>
    /// Represents one deployed calculation by name. There is no job behind it, so elapsed time is
    /// null and the state and result are fixed values.
    /// </summary>
    public class DeployedReportingCalculationPlaceholderJobViewModel : IJobViewModelTreeNode
    {
        private GarmeFen.Core.Localization.LocalizableString _name;
        private readonly Int32 _number;

        public DeployedReportingCalculationPlaceholderJobViewModel(GarmeFen.Core.Localization.LocalizableString name, Int32 number)
        {
            _name = name;
            _number = number;
        }

        public string Id
        {
            get
            {
                // Appending the number gives siblings of this type distinct Ids, for example the
                // type name followed by 0, 1, 2.
                return GetType().ToString() + _number;
            }
        }

        public Enum Code
        {
            get
            {
                return ProcessModelJobCode.DeployedReportingCalculation;
            }
        }

        public IStringFormatArguments CaptionArguments
        {
            get
            {
                return new StringFormatArguments(_name.Value);
            }
        }

        public IEnumerable<IJobViewModelTreeNode> ChildJobs
        {
            get
            {
                yield break;
            }
        }

        public IEnumerable<IJobMessageViewModelTreeNode> Messages
        {
            get
            {
                yield break;
            }
        }

        public string ElapsedTime
        {
            get
            {
                return null;
            }
        }

        public Double? ElapsedTimeMinutes
        {
            get
            {
                return null;
            }
        }

        public JobStateViewModel State
        {
            get
            {
                return JobStateViewModel.Finished;
            }
        }

        public JobResultViewModel Result
        {
            get
            {
                return JobResultViewModel.Success;
            }
        }
    }

    /// <summary>
    /// Shows one calculation that failed to deploy. The calculation name is the message text, with
    /// no format arguments, and each underlying error becomes a child message.
    /// </summary>
    public class
        DeployReportingCalculationFailureJobMessageViewModel : IJobMessageViewModelTreeNode
    {
        private readonly DeployReportingCalculationFailure _failure;
        private readonly Int32 _number;

        public DeployReportingCalculationFailureJobMessageViewModel(DeployReportingCalculationFailure failure, Int32 number)
        {
            _failure = failure;
            _number = number;
        }

        public string Id
        {
            get
            {
                return GetType().ToString() + _number;
            }
        }

        public JobMessageTypeViewModel MessageType
        {
            get
            {
                return JobMessageTypeViewModel.Error;
            }
        }

        public string Message
        {
            get
            {
                return _failure.CalculationName.Value;
            }
        }

        public IStringFormatArguments MessageArguments
        {
            get
            {
                return new StringFormatArguments();
            }
        }

        public IEnumerable<IJobMessageViewModelTreeNode> ChildMessages
        {
            get
            {
                // Child Ids combine this Id with the error's position, so the third error gets
                // this Id followed by _Error2. The query is lazy, so each read builds new message
                // objects.
                return _failure.Errors.Select
                    ((error, i) => new JobMessageViewModel
                                       (
                                       String.Format("{0}_Error{1}", Id,
                                                     i),
                                       new JobMessage(JobMessageType.Error, error)));
            }
        }
    }
}
