/*
 * Presents a workbook deploy job in the job view: the caption and Id come from the workbook name.
 * Each DeployWorkbookError in the job's WorkbookErrors becomes a warning message, and there are no
 * messages when the job holds no errors.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.DomainModel.Validation;
using ObmeDor.UI.Jobs;
using ObmeDor.UICore.JobViewModels;
using Pelvazo.Text;
using Pelvazo.Time.Formatting.TimeFormatter;
using StringFormatArguments = ObmeDor.Core.DomainModel.Validation.StringFormatArguments;
using JobMessage = ObmeDor.UICore.JobViewModels.JobMessage;
using JobMessageType = ObmeDor.Core.Jobs.JobMessageType;

namespace ObmeDor.UI.Models.Jobs
{
    public class DeployWorkbookToTableauJobViewModel : JobViewModel
    {
        private readonly IDeployWorkbookToTableauJob _publishJob;

        public DeployWorkbookToTableauJobViewModel(IDeployWorkbookToTableauJob job, ITimeFormatter timeFormatter)
            : base(job, timeFormatter)
        {
            _publishJob = job;
        }

        public override Enum Code => ProcessModelJobCode.ProcessPipeline;
        public override IStringFormatArguments CaptionArguments => new StringFormatArguments(_publishJob.WorkbookName);

        /// <summary>
        /// The parts are concatenated with no separator: for workbook Sales, the Id is the full
        /// type name immediately followed by Sales.
        /// </summary>
        public override string Id => GetType()?.ToString() + _publishJob.WorkbookName;

        /// <summary>
        /// Or supplies the empty sequence when WorkbookErrors holds no value.
        /// </summary>
        public override IEnumerable<IJobMessageViewModelTreeNode> Messages => _publishJob.WorkbookErrors
            .Select(errors => errors.Select<DeployWorkbookError, IJobMessageViewModelTreeNode>(ToViewModel))
            .Or(Enumerable.Empty<IJobMessageViewModelTreeNode>());

        /// <summary>
        /// Receives the error's position from the indexed Select overload, so the first two errors
        /// get ids ending in _Error0 and _Error1; both error kinds are shown as warnings.
        /// </summary>
        private IJobMessageViewModelTreeNode ToViewModel(DeployWorkbookError error, int index)
        {
            var message = error.Match(
                noMapping => ProcessingJobText.TableauDatasourceMissingMapping.FormatWith(noMapping.Name),
                repositoryNotFound => ProcessingJobText.TableauDatasourceMissingRepositoryLocation.FormatWith(repositoryNotFound.Name)
            );

            return new JobMessageViewModel($"{GetType()}_Error{index}", new JobMessage(JobMessageType.Warning, message));
        }
    }
}
