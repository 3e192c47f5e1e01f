/*
 * Connects a make-data-source-offline job to the job-progress framework in the same way as the
 * column-selection task. Note that this constructor takes the dispatch id before the time
 * formatter. Each CreateViewModel call builds a new view model from the job and the stored
 * helpers.
 */
using ObmeDor.UI.Jobs;
using ObmeDor.UI.Models.Jobs;
using ObmeDor.UICore;
using ObmeDor.UICore.JobViewModels;
using Pelvazo.Time.Formatting.TimeFormatter;

namespace ObmeDor.UI.Helper;

public class MakeDataSourceOfflineProgressTask : JobProgressTask<IMakeDataSourceOfflineJob>
{
    private string _dispatchId;

    private ITimeFormatter _timeFormatter;

    private IValidationMessageProvider _validationMessageProvider;

    public MakeDataSourceOfflineProgressTask(IMakeDataSourceOfflineJob job, string dispatchId, ITimeFormatter timeFormatter, IValidationMessageProvider validationMessageProvider)
        : base(job)
    {
        _dispatchId = dispatchId;
        _timeFormatter = timeFormatter;
        _validationMessageProvider = validationMessageProvider;
    }

    public override string DispatchId => _dispatchId;

    public override IJobViewModelTreeRootNode CreateViewModel()
    {
        return new MakeDataSourceOfflineJobViewModel(Job, _timeFormatter, _validationMessageProvider);
    }
}
