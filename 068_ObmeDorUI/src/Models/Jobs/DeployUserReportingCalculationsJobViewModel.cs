/*
 * Presents deployment of user reporting calculations as a node whose children are placeholders for
 * each deployed calculation. Its messages combine a not-supported error with one message per
 * failed deployment. Both lists are sorted by calculation name before they are numbered, so the
 * numbers in child Ids follow name order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core;
using Pelvazo.Collections;
using ObmeDor.Core.Cube;
using ObmeDor.Core.DomainModel.Validation;
using ObmeDor.Core.Jobs;
using ObmeDor.UI.Jobs;
using ObmeDor.UI.Localization;
using ObmeDor.UI.Models.Jobs;
using ObmeDor.UICore.JobViewModels;
using Pelvazo.Text;
using Pelvazo.Utilities;
using Pelvazo.Time.Formatting.TimeFormatter;

namespace ObmeDor.UI.Models.Jobs
{
    public class DeployUserReportingCalculationsJobViewModel : JobViewModel
    {
        private readonly IDeployUserReportingCalculationsJob _job;

        public DeployUserReportingCalculationsJobViewModel(IDeployUserReportingCalculationsJob job, ITimeFormatter timeFormatter)
            : base(job, timeFormatter)
        {
            _job = job;
        }

        public override IStringFormatArguments CaptionArguments
        {
            get
            {
                // The caption argument is a fixed localized text rather than data taken from the
                // job.
                return new StringFormatArguments(ProcessModelJobCodeText.ProcessModelJobCode_UserReportingCalculations);
            }
        }

        public override Enum Code
        {
            get
            {
                return ProcessModelJobCode.UserReportingCalculations;
            }
        }

        public override string Id
        {
            get
            {
                return GetType().ToString();
            }
        }

        public override IEnumerable<IJobViewModelTreeNode> ChildJobs
        {
            get
            {
                // Sorting by name happens before Select assigns indexes, so deployed names B and A
                // yield placeholder A with 0 and placeholder B with 1.
                return _job.DeployedCalculations.OrderBy(name => name.Value)
                           .Select((name, i) => new
                                                    DeployedReportingCalculationPlaceholderJobViewModel(name,
                                                                                                        i));
            }
        }

        public override IEnumerable<IJobMessageViewModelTreeNode> Messages
        {
            get
            {
                // The not-supported message, if any, comes before the failure messages.
                return NotSupportedErrorMessages.Concat(FailedDeploymentMessages);
            }
        }

        private IEnumerable<IJobMessageViewModelTreeNode> NotSupportedErrorMessages
        {
            get
            {
                // The exception becomes one error message whose text fills the not-supported
                // template with a knowledge base link built from the exception's KbId. Maybe turns
                // the result into a sequence so it can be concatenated with the failure messages.
                return _job.NotSupportedException.Safe
                    (e => new JobMessageViewModel
                              (
                              Id + "NotSupportedException",
                              new JobMessage
                                  (
                                  JobMessageType.Error,
                                  ModelText.DeployToCubeNotSupportedForCubeServer.FormatWith(HelpUrlGenerator.KnowledgeBase(e.KbId))
                                  )))
                    .Maybe();
            }
        }

        private IEnumerable<DeployReportingCalculationFailureJobMessageViewModel> FailedDeploymentMessages
        {
            get
            {
                // Failures are numbered after sorting by calculation name. Each message Id, and
                // the Ids of its children, therefore depend on the failure's position in name
                // order, not on the order the job reported them.
                return _job.FailedDeployments.OrderBy(failure => failure.CalculationName.Value)
                           .Select((failure, i) => new DeployReportingCalculationFailureJobMessageViewModel
                                                       (failure,
                                                        i));
            }
        }

        private JobMessageViewModel NotSupportedErrorMessage(DeployToCubeNotSupportedException e)
        {
            return new JobMessageViewModel
                                  (
                                  Id + "NotSupportedException",
                                  new JobMessage
                                      (
                                      JobMessageType.Error,
                                      ModelText.DeployToCubeNotSupportedForCubeServer.FormatWith(HelpUrlGenerator.KnowledgeBase(e.KbId))
                                      ));
        }
    }
}
