/*
 * Wraps a default-roles creation job as a tree node. Its Messages expose one exception entry if
 * the job recorded an exception, and nothing otherwise.
 */
using System;
using System.Collections.Generic;
using ObmeDor.UI.Controllers.Helper.ModelCreation;
using ObmeDor.UI.Localization;
using ObmeDor.UICore.JobViewModels;
using Pelvazo.Time.Formatting.TimeFormatter;

namespace ObmeDor.UI.Models.Jobs.ModelCreation;

public class CreateDefaultRolesJobViewModel : JobViewModel
{
    private readonly CreateDefaultRolesJob _createDefaultRolesJob;

    public CreateDefaultRolesJobViewModel(CreateDefaultRolesJob job, ITimeFormatter timeFormatter)
        : base(job, timeFormatter)
    {
        _createDefaultRolesJob = job;
    }

    public override string Id => GetType().ToString();

    public override Enum Code => InitializeModelJobCode.CreateDefaultRoles;

    public override IEnumerable<IJobMessageViewModelTreeNode> Messages
    {
        get
        {
            // A null Exception yields no messages at all. The entry is keyed by Id, the full type
            // name shared by every instance.
            if (_createDefaultRolesJob.Exception != null)
            {
                yield return new JobExceptionViewModel(_createDefaultRolesJob.Exception, Id);
            }
        }
    }
}
