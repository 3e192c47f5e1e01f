/*
 * Wraps the cube-and-warehouse creation validation job as a tree node. Instead of listing each
 * blocking error, it turns the presence of any blocking error into a single error message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ObmeDor.Core.Jobs;
using ObmeDor.UI.Controllers.Helper.ModelCreation;
using ObmeDor.UI.Localization;
using ObmeDor.UICore;
using ObmeDor.UICore.JobViewModels;
using Pelvazo.Time.Formatting.TimeFormatter;

namespace ObmeDor.UI.Models.Jobs.ModelCreation;

public partial class InitializeModelValidationJobViewModel : JobViewModel
{
    private readonly IInitializeModelValidationJob _initializeModelValidationJob;
    private readonly IValidationMessageProvider _validationMessageProvider;

    public InitializeModelValidationJobViewModel(IInitializeModelValidationJob job, ITimeFormatter timeFormatter, IValidationMessageProvider validationMessageProvider)
        : base(job, timeFormatter)
    {
        _initializeModelValidationJob = job;
        _validationMessageProvider = validationMessageProvider;
    }

    public override string Id => GetType().ToString();

    public override Enum Code => InitializeModelJobCode.CubeAndWarehouseCreationValidation;

    public override IEnumerable<IJobMessageViewModelTreeNode> Messages
    {
        get
        {
            // One blocking error or many produce the same single error entry, keyed by Id plus
            // ValidationException. An empty BlockingErrors collection leaves Messages empty.
            if (_initializeModelValidationJob.BlockingErrors.Any())
            {
                yield return new JobMessageViewModel($"{Id}ValidationException",
                    new JobMessage(JobMessageType.Error, ValidationExceptionMessage));
            }
        }
    }
}
