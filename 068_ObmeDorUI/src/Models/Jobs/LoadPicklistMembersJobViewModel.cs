/*
 * Shows the loading of one pipeline's picklist members as a job node. Its caption is the
 * pipeline's display name in the default culture, and it shows an exception message when the job
 * has failed.
 */
using System;
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.Core.DomainModel.Validation;
using ObmeDor.UI.Jobs;
using ObmeDor.UICore.JobViewModels;
using Pelvazo.Time.Formatting.TimeFormatter;

namespace ObmeDor.UI.Models.Jobs
{
	public class LoadPicklistMembersJobViewModel : JobViewModel
	{
		private readonly ILoadPicklistMembersJob _loadPicklistMembersJob;

		public LoadPicklistMembersJobViewModel(ILoadPicklistMembersJob job, ITimeFormatter timeFormatter)
			: base(job, timeFormatter)
		{
			_loadPicklistMembersJob = job;
		}
		public override Enum Code => ProcessModelJobCode.LoadPicklistMembers;

		public override IStringFormatArguments CaptionArguments
		{
			get { return new StringFormatArguments(_loadPicklistMembersJob.Pipeline.Name.Display.DefaultCultureValue); }
		}

		/// <summary>
		/// The type name is joined with the pipeline id. If Pipeline.Id is null, the
		/// null-conditional yields null, string concatenation treats it as empty, and Id falls back
		/// to the bare type name.
		/// </summary>
		public override string Id => GetType() + _loadPicklistMembersJob.Pipeline.Id?.ToString();

		public override IEnumerable<IJobMessageViewModelTreeNode> Messages
		{
			get
			{
				// Yields at most one node: an exception view model tied to this job's Id when the
				// job holds an exception, otherwise an empty array.
				if (_loadPicklistMembersJob.Exception != null)
				{
					return new[] { new JobExceptionViewModel(_loadPicklistMembersJob.Exception, Id) };
				}

				return Array.Empty<IJobMessageViewModelTreeNode>();
			}
		}
	}
}
