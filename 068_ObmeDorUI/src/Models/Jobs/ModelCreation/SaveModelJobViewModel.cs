/*
 * Wraps a save-model job as a tree node. When the job carries an error, Messages surface it as a
 * single error message.
 */
using System;
using System.Collections.Generic;
using ObmeDor.Core.Jobs;
using ObmeDor.UI.Controllers.Helper.ModelCreation;
using ObmeDor.UI.Localization;
using ObmeDor.UICore.JobViewModels;
using Pelvazo.Time.Formatting.TimeFormatter;

namespace ObmeDor.UI.Models.Jobs.ModelCreation;

public class SaveModelJobViewModel : JobViewModel
{
    private readonly SaveModelJob _saveModelJob;

    public SaveModelJobViewModel(SaveModelJob job, ITimeFormatter timeFormatter)
        : base(job, timeFormatter)
    {
        _saveModelJob = job;
    }

    public override string Id => GetType().ToString();

    public override Enum Code => InitializeModelJobCode.SaveModel;

    public override IEnumerable<IJobMessageViewModelTreeNode> Messages
    {
        get
        {
            // A non-null JobError becomes one error message that carries that error. The key is Id
            // plus ValidationException.
            if (_saveModelJob.JobError != null)
            {
                yield return new JobMessageViewModel($"{Id}ValidationException",
                    new JobMessage(JobMessageType.Error, _saveModelJob.JobError));
            }
        }
    }
}
