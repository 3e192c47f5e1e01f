/*
 * Presents one statement of a process script as a leaf of the job tree, with messages taken from
 * that statement's run. Every script message becomes a warning, and a warehouse exception, if
 * present, becomes a final error.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.Core.DomainModel.Validation;
using ObmeDor.Core.Jobs;
using ObmeDor.UI.Jobs;
using ObmeDor.UICore.JobViewModels;
using Pelvazo.Time.Formatting.TimeFormatter;

namespace ObmeDor.UI.Models.Jobs
{
	public class ProcessScriptStatementJobViewModel : JobViewModel
	{
		private readonly IProcessScriptStatementJob _job;
		private readonly string _processScriptName;
		private readonly string _idPrefix;

		public override string Id
		{
			// The prefix is the parent script node's Id, so ids differ by statement number within
			// one script.
			get { return _idPrefix + _job.StatementNumber; }
		}

		public override System.Enum Code
		{
			get { return CommonJobCode.ProcessScriptStatement; }
		}

		public override IStringFormatArguments CaptionArguments
		{
			get { return new StringFormatArguments(_processScriptName).Add(_job.StatementNumber); }
		}

		public override IEnumerable<IJobMessageViewModelTreeNode> Messages
		{
			get
			{
				for (var i = 0; i < _job.ScriptMessages.Count; i++)
				{
					var message = _job.ScriptMessages[i];
					// The loop index keeps message ids distinct, e.g. prefix + "SqlMessage0", then
					// "SqlMessage1".
					yield return new JobMessageViewModel(Id + "SqlMessage" + i, new JobMessage(JobMessageType.Warning, message));
				}

				if (_job.WarehouseException != null)
				{
					yield return new JobMessageViewModel(Id + "WarehouseException", new JobMessage(JobMessageType.Error, _job.WarehouseException.Message));
				}
			}
		}
	}
}
