/*
 * Wraps a cube-creation job as a tree node. Its Messages hold a single exception entry when the
 * job recorded an exception, and are empty otherwise.
 */
using System;
using System.Collections.Generic;
using ObmeDor.UI.Controllers.Helper.ModelCreation;
using ObmeDor.UI.Localization;
using ObmeDor.UICore.JobViewModels;
using Pelvazo.Time.Formatting.TimeFormatter;

namespace ObmeDor.UI.Models.Jobs.ModelCreation;

public class CreateCubeJobViewModel : JobViewModel
{
    private readonly CreateCubeJob _createCubeJob;

    public CreateCubeJobViewModel(CreateCubeJob job, ITimeFormatter timeFormatter)
        : base(job, timeFormatter)
    {
        _createCubeJob = job;
    }

    public override string Id => GetType().ToString();

    public override Enum Code => InitializeModelJobCode.CreateCube;

    public override IEnumerable<IJobMessageViewModelTreeNode> Messages
    {
        get
        {
            // The exception node is keyed by Id, the full type name, so its key is the same for
            // every instance.
            if (_createCubeJob.Exception != null)
            {
                yield return new JobExceptionViewModel(_createCubeJob.Exception, Id);
            }
        }
    }
}
