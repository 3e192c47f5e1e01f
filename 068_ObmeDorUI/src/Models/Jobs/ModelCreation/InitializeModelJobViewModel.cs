/*
 * Acts as the root node of the model-initialization job tree. Its state comes from a
 * JobStateProvider that wraps the whole job. ChildJobs yields, in order, the save-model,
 * validation, optional warehouse-creation, optional cube-creation and model-configuration nodes.
 * The time formatter, validation message provider and process-script factory are passed down to
 * the child view models that take them.
 */
using System.Collections.Generic;
using ObmeDor.UI.Controllers.Helper.ModelCreation;
using ObmeDor.UI.Models.Jobs.Processing;
using ObmeDor.UICore;
using ObmeDor.UICore.JobViewModels;
using Pelvazo.Time.Formatting.TimeFormatter;

namespace ObmeDor.UI.Models.Jobs.ModelCreation;

public class InitializeModelJobViewModel : JobViewModelTreeNode, IJobViewModelTreeRootNode
{
    private readonly IInitializeModelJob _job;
    private readonly ITimeFormatter _timeFormatter;
    private readonly IProcessScriptJobViewModelFactory _processScriptJobViewModelFactory;
    private readonly IValidationMessageProvider _validationMessageProvider;

    public InitializeModelJobViewModel(IInitializeModelJob job, ITimeFormatter timeFormatter, IProcessScriptJobViewModelFactory processScriptJobViewModelFactory, IValidationMessageProvider validationMessageProvider)
        : base(new JobStateProvider(job))
    {
        _job = job;
        _timeFormatter = timeFormatter;
        _processScriptJobViewModelFactory = processScriptJobViewModelFactory;
        _validationMessageProvider = validationMessageProvider;
    }

    public override IEnumerable<IJobViewModelTreeNode> ChildJobs
    {
        get
        {
            yield return new SaveModelJobViewModel(_job.SaveWizardModelJob.SaveModelJob, _timeFormatter);
            yield return new InitializeModelValidationJobViewModel(
                _job.CreateWarehouseAndCubeJob.InitializeModelValidationJob, _timeFormatter, _validationMessageProvider);

            // Warehouse and cube nodes are each skipped when their sub-job is null, so the root
            // has three to five children.
            var createWarehouseJob = _job.CreateWarehouseAndCubeJob.CreateWarehouseJob;
            if (createWarehouseJob != null)
            {
                yield return new CreateWarehouseJobViewModel(createWarehouseJob, _timeFormatter);
            }

            var createCubeJob = _job.CreateWarehouseAndCubeJob.CreateCubeJob;
            if (createCubeJob != null)
            {
                yield return new CreateCubeJobViewModel(createCubeJob, _timeFormatter);
            }

            // Configuration is always yielded last; ConfigureModelJobViewModel builds its deeper
            // children itself.
            yield return new ConfigureModelJobViewModel(
                _job.ConfigureModelJob, _timeFormatter, _processScriptJobViewModelFactory);
        }
    }
}
