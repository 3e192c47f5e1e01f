/*
 * Presents one process script job as a node in the job tree. When IsSingular holds for its
 * statement jobs, this node has no children and shows the lone statement's messages directly.
 * Otherwise each statement becomes a child node. Statement view models are created fresh on every
 * enumeration and take this node's Id as their id prefix.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.Core.DomainModel.Processing.Scripts;
using ObmeDor.Core.DomainModel.Validation;
using ObmeDor.UI.Jobs;
using ObmeDor.UICore.JobViewModels;
using Pelvazo.Time.Formatting.TimeFormatter;

namespace ObmeDor.UI.Models.Jobs
{
	public class ProcessScriptJobViewModel : JobViewModel
	{
		private readonly IProcessScriptJob<IProcessScript> _job;
		private readonly CommonJobCode _code;
		private readonly ITimeFormatter _timeFormatter;

		public override string Id
		{
			// The id joins the runtime type name with the script id, so nodes for different
			// scripts get distinct ids, and statement children build theirs on it.
			get { return GetType().ToString() + _job.ProcessScript.ProcessScriptId; }
		}

		public override Enum Code
		{
			get { return _code; }
		}

		public override IStringFormatArguments CaptionArguments
		{
			get { return new StringFormatArguments(_job.ProcessScript.Name); }
		}

		public override IEnumerable<IJobViewModelTreeNode> ChildJobs
		{
			get
			{
				if (!_job.ProcessScriptStatementJobs.IsSingular())
				{
					foreach (var child in GetStatementJobViewModels())
					{
						yield return child;
					}
				}
			}
		}

		public override IEnumerable<IJobMessageViewModelTreeNode> Messages
		{
			get
			{
				if (_job.ProcessScriptStatementJobs.IsSingular())
				{
					// Single() throws unless there is exactly one statement job.
					foreach (var message in GetStatementJobViewModels().Single().Messages)
					{
						yield return message;
					}
				}
			}
		}

		private IEnumerable<ProcessScriptStatementJobViewModel> GetStatementJobViewModels()
		{
			return _job.ProcessScriptStatementJobs.Select(s => new ProcessScriptStatementJobViewModel(s, _timeFormatter, _job.ProcessScript.Name, Id));
		}
	}
}
