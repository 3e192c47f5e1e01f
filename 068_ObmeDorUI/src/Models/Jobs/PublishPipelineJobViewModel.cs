/*
 * Presents one pipeline's publish step as a leaf of the job tree. Its caption is the pipeline's
 * default-culture display name, and a recorded warehouse exception, if any, is its only message.
 */
using System;
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.Core.DomainModel.Validation;
using ObmeDor.UI.Jobs;
using ObmeDor.UICore.JobViewModels;

namespace ObmeDor.UI.Models.Jobs
{
	public class PublishPipelineJobViewModel : JobViewModel
	{
		private readonly IPublishPipelineJob _job;

		public override string Id
		{
			// Appending the pipeline id keeps the ids of sibling pipeline nodes distinct.
			get { return GetType().ToString() + _job.Pipeline.Id; }
		}

		public override Enum Code
		{
			get { return ProcessModelJobCode.PublishPipeline; }
		}

		public override IStringFormatArguments CaptionArguments
		{
			get { return new StringFormatArguments(_job.Pipeline.Name.Display.DefaultCultureValue); }
		}

		public override IEnumerable<IJobMessageViewModelTreeNode> Messages
		{
			get
			{
				if (_job.WarehouseException != null)
				{
					yield return new JobExceptionViewModel(_job.WarehouseException, Id);
				}
			}
		}
	}
}
