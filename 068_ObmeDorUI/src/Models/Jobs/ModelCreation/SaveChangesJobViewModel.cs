/*
 * Wraps a save-changes job and adds nothing beyond an Id and the SaveChanges code to the base
 * JobViewModel.
 */
using System;
using ObmeDor.UI.Controllers.Helper.Solution;
using ObmeDor.UI.Localization;
using ObmeDor.UICore.JobViewModels;
using Pelvazo.Time.Formatting.TimeFormatter;

namespace ObmeDor.UI.Models.Jobs.ModelCreation;

public class SaveChangesJobViewModel : JobViewModel
{
    public SaveChangesJobViewModel(SaveChangesJob saveChangesJob, ITimeFormatter timeFormatter) : base(saveChangesJob,
        timeFormatter)
    {
    }

    public override string Id => GetType().ToString();

    public override Enum Code => InitializeModelJobCode.SaveChanges;
}
