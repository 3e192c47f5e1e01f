/*
 * Tracks the progress of an import root job and supplies the view model that displays it.
 */
using ObmeDor.UI.Models.Jobs.CxMigration;
using ObmeDor.UICore;
using ObmeDor.UICore.JobViewModels;
using Pelvazo.Time.Formatting.TimeFormatter;
using ObmeDor.UI.Jobs.CxMigration;

namespace ObmeDor.UI.Commands;

internal class ImportCxPipelinesJobProgressTask : JobProgressTask<IImportCxPipelinesRootJob>
{
	private ITimeFormatter _timeFormatter;

	public ImportCxPipelinesJobProgressTask(IImportCxPipelinesRootJob job, ITimeFormatter timeFormatter, string dispatchId) : base(job)
	{
		_timeFormatter = timeFormatter;
		// The dispatch id is fixed at construction, since DispatchId has only a getter.
		DispatchId = dispatchId;
	}

	public override string DispatchId { get; }

	public override IJobViewModelTreeRootNode CreateViewModel()
	{
		// Each call creates a new view model from the job and the time formatter.
		return new ImportCxPipelinesRootJobViewModel(Job, _timeFormatter);
	}
}
