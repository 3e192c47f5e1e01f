/*
 * Presents one datasource deployment job as a node in the job tree. The base job view model
 * handles state and timing, while this class keys and captions the node by the datasource name. It
 * yields an error message only when the job reports that its datasource could not be parsed.
 */
using System;
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.DomainModel.Validation;
using ObmeDor.Core.Jobs;
using ObmeDor.UI.Jobs;
using ObmeDor.UICore.JobViewModels;
using Pelvazo.Text;
using Pelvazo.Time.Formatting.TimeFormatter;

namespace ObmeDor.UI.Models.Jobs
{
    public class DeployDatasourceToTableauJobViewModel : JobViewModel
    {
        private readonly IDeployDatasourceToTableauJob job;

        public DeployDatasourceToTableauJobViewModel(IDeployDatasourceToTableauJob job, ITimeFormatter timeFormatter)
            : base(job, timeFormatter)
        {
            this.job = job;
        }

        public override System.Enum Code => ProcessModelJobCode.ProcessPipeline;

        public override IStringFormatArguments CaptionArguments => new StringFormatArguments(job.DatasourceName);

        /// <summary>
        /// The Id joins the runtime type name with the datasource name, so sibling datasource nodes
        /// differ only by name, and two jobs with the same datasource name get the same Id.
        /// </summary>
        public override string Id => GetType()?.ToString() + job.DatasourceName;

        public override IEnumerable<IJobMessageViewModelTreeNode> Messages
        {
            get
            {
                if (job.CouldNotParseDatasource)
                {
                    yield return new JobMessageViewModel(GetType()?.ToString() + "_CouldNotParse", new JobMessage(JobMessageType.Error, ProcessingJobText.TableauPublishedDatasourceCouldNotBeParsed.FormatWith(job.DatasourceName)));
                }
            }
        }
    }
}
