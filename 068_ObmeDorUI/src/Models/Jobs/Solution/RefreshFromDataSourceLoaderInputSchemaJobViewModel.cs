/*
 * Shows a RefreshFromDataSourceLoaderInputSchemaJob as a parallel aggregate whose children are one
 * validating view model per inner pipeline-input-schema refresh job. The constructor builds a
 * single messages provider that every child shares, along with the time formatter also passed to
 * the base.
 */
using ObmeDor.UICore;
using System.Linq;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.Core.DomainModel.Validation;
using ObmeDor.UI.Jobs;
using ObmeDor.UICore.JobViewModels;
using Pelvazo.Text;
using Pelvazo.Time.Formatting.TimeFormatter;

namespace ObmeDor.UI.Models.Jobs.Solution
{
  public class RefreshFromDataSourceLoaderInputSchemaJobViewModel
    : ParallelAggregateJobViewModel
  {
    private RefreshFromDataSourceLoaderInputSchemaJob _refreshFromDataSourceLoaderInputSchemaJob;
    private readonly ITimeFormatter _timeFormatter;
    private readonly IValidatingRefreshPipelineInputSchemaMessagesProvider _refreshMessagesProvider;

    public RefreshFromDataSourceLoaderInputSchemaJobViewModel(RefreshFromDataSourceLoaderInputSchemaJob job, ITimeFormatter timeFormatter)
        : base(job, timeFormatter)
    {
        _refreshFromDataSourceLoaderInputSchemaJob = job;
        _timeFormatter = timeFormatter;
        _refreshMessagesProvider = new ValidatingRefreshPipelineInputSchemaMessagesProvider(new ValidationMessageProvider());
    }

    public override System.Enum Code => CommonJobCode.RefreshPipelinesSourceSchema;

    public override string Id => GetType() + "";

    /// <summary>
    /// The Select is deferred, so each enumeration builds fresh child view models from the job's
    /// current list, and an empty list yields no children.
    /// </summary>
    protected override IEnumerable<IJobViewModelTreeNode> UnorderedChildJobs =>
      _refreshFromDataSourceLoaderInputSchemaJob
        .RefreshPipelineInputSchemaJobs
        .Select(j => new ValidatingRefreshPipelineInputSchemaJobViewModel(
          j,
          _timeFormatter,
          _refreshMessagesProvider));
  }
}
