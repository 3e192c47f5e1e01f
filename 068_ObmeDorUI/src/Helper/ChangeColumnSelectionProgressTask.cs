/*
 * Connects a column-selection change job to the job-progress framework. The base class holds the
 * job, and this class reports the dispatch id it was given at construction. Each CreateViewModel
 * call builds a new view model from the job, the time formatter and the validation message
 * provider.
 */
using ObmeDor.UI.Jobs;
using ObmeDor.UI.Models.Jobs;
using ObmeDor.UICore;
using ObmeDor.UICore.JobViewModels;
using Pelvazo.Time.Formatting.TimeFormatter;

namespace ObmeDor.UI.Helper;

internal class ChangeColumnSelectionProgressTask : JobProgressTask<IChangeColumnSelectionJob>
{
    private readonly ITimeFormatter _timeFormatter;
    private readonly string _dispatchId;
    private readonly IValidationMessageProvider _validationMessageProvider;

    public ChangeColumnSelectionProgressTask(IChangeColumnSelectionJob job, ITimeFormatter timeFormatter, string dispatchId, IValidationMessageProvider validationMessageProvider)
        : base(job)
    {
        _timeFormatter = timeFormatter;
        _dispatchId = dispatchId;
        _validationMessageProvider = validationMessageProvider;
    }

    public override string DispatchId => _dispatchId;

    public override IJobViewModelTreeRootNode CreateViewModel()
    {
        return new ChangeColumnSelectionJobViewModel(Job, _timeFormatter, _validationMessageProvider);
    }
}
