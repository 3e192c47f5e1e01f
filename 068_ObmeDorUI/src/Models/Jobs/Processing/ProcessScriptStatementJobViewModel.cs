/*
 * Shows one statement of a process script as a leaf job node. Its id and caption come from the
 * parent script, and its messages are the statement's script messages followed by its warehouse
 * exception, if there is one.
 */
using System;
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.Core.DomainModel.Validation;
using ObmeDor.Core.Jobs;
using ObmeDor.UI.Jobs;
using ObmeDor.UICore.JobViewModels;
using Pelvazo.Time.Formatting.TimeFormatter;

namespace ObmeDor.UI.Models.Jobs.Processing
{
    public class ProcessScriptStatementJobViewModel : JobViewModel
    {
        private IProcessScriptStatementJob _processScriptStatementJob;
        private string _processScriptName;
        private string _id;

        public ProcessScriptStatementJobViewModel(IProcessScriptStatementJob job, ITimeFormatter timeFormatter, string processScriptName, string id)
            : base(job, timeFormatter)
        {
            _processScriptStatementJob = job;
            _processScriptName = processScriptName;
            _id = id;
        }

        /// <summary>
        /// The parent prefix and statement number are concatenated; for example, parent Id "P" and
        /// statement 3 give "P3".
        /// </summary>
        public override string Id => _id + _processScriptStatementJob.StatementNumber;
        public override Enum Code => CommonJobCode.ProcessScriptStatement;
        /// <summary>
        /// The caption takes two arguments, the script name and then the statement number.
        /// </summary>
        public override IStringFormatArguments CaptionArguments => new StringFormatArguments(_processScriptName).Add(_processScriptStatementJob.StatementNumber);

        public override IEnumerable<IJobMessageViewModelTreeNode> Messages
        {
            get
            {
                // Each script message becomes an Information message in list order, with an id
                // such as "P3SqlMessage0" so that messages stay distinct within the statement.
                for (var i = 0; i < _processScriptStatementJob.ScriptMessages.Count; i++)
                {
                    yield return new JobMessageViewModel(Id + "SqlMessage" + i, new JobMessage(JobMessageType.Information, _processScriptStatementJob.ScriptMessages[i]));
                }

                // The warehouse exception always comes last and is shown as an Error through its
                // Message text only.
                if (_processScriptStatementJob.WarehouseException != null)
                {
                    yield return new JobMessageViewModel(Id + "WarehouseException", new JobMessage(JobMessageType.Error, _processScriptStatementJob.WarehouseException.Message));
                }
            }
        }
    }
}
