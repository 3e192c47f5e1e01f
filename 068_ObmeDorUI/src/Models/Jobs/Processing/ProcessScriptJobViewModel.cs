/*
 * Shows a process script job and chooses how to present its statement jobs from their count. When
 * the statement list is singular, no child is shown and the one statement's messages are lifted
 * onto this node. Otherwise each statement becomes a child node. The caller-supplied code selects
 * how the node is labelled.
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

namespace ObmeDor.UI.Models.Jobs.Processing
{
    public class ProcessScriptJobViewModel : JobViewModel
    {
        private IProcessScriptJob<IProcessScript> _processScriptJob;
        private CommonJobCode _code;

        private readonly ITimeFormatter _timeFormatter;

        public ProcessScriptJobViewModel(IProcessScriptJob<IProcessScript> job, ITimeFormatter timeFormatter, CommonJobCode code)
            : base(job, timeFormatter)
        {
            _timeFormatter = timeFormatter;
            _processScriptJob = job;
            _code = code;
        }

        /// <summary>
        /// Type name plus script id; a null ProcessScriptId concatenates as empty.
        /// </summary>
        public override string Id => GetType() + _processScriptJob.ProcessScript.ProcessScriptId?.ToString();


        /// <summary>
        /// The code comes from the factory: ProcessScript or ProcessScriptWithPrefix.
        /// </summary>
        public override Enum Code => _code;
        public override IStringFormatArguments CaptionArguments => new StringFormatArguments(_processScriptJob.ProcessScript.Name);

        public override IEnumerable<IJobViewModelTreeNode> ChildJobs
        {
            get
            {
                // ChildJobs and Messages test the same condition, so the statements appear either
                // as children or as this node's messages, never both.
                if (!_processScriptJob.ProcessScriptStatementJobs.IsSingular())
                {
                    foreach (ProcessScriptStatementJobViewModel statementJobViewModel in GetStatementJobViewModels())
                    {
                        yield return statementJobViewModel;
                    }
                }
            }
        }

        public override IEnumerable<IJobMessageViewModelTreeNode> Messages
        {
            get
            {
                if (_processScriptJob.ProcessScriptStatementJobs.IsSingular())
                {
                    // Single() throws unless there is exactly one element, so this branch relies
                    // on IsSingular holding only for a one-element list.
                    foreach (var statementJobViewModelMessage in GetStatementJobViewModels().Single().Messages)
                    {
                        yield return statementJobViewModelMessage;
                    }
                }
            }
        }

        private IEnumerable<ProcessScriptStatementJobViewModel> GetStatementJobViewModels()
        {
            // New statement view models are created on each call; each gets the script name for
            // its caption and this job's Id as its id prefix.
            return _processScriptJob.ProcessScriptStatementJobs.Select(s => new ProcessScriptStatementJobViewModel(s, _timeFormatter, _processScriptJob.ProcessScript.Name, Id));
        }
    }
}
