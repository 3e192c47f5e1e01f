using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using GarmeFen.Core.Persistence;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Picklists;
using ObmeDor.UI.Helper;

namespace ObmeDor.UI.Controllers.Helper
{
    /// <summary>
    /// Loads a picklist pipeline's members (written from its callers, the picklist member load job and the background
    /// refresher, and from the status store the picklist controller and rules read): the members are fetched from the
    /// pipeline's preview within the timeout and replace the members stored for the pipeline. The status store records
    /// the run's start and its outcome (finished, failed or timed out); a failure or timeout is rethrown to the caller.
    /// The members' kind follows the primary key column: integer or string.
    /// </summary>
    public class PicklistMemberRefresher : IPicklistMemberRefresher
    {
        private readonly IPipelinePicklistFetcher _picklistFetcher;
        private readonly IPicklistRepository _picklistRepository;
        private readonly IPicklistRefreshStatusStore _statusStore;

        public PicklistMemberRefresher(IPipelinePicklistFetcher picklistFetcher, IPicklistRepository picklistRepository, IPicklistRefreshStatusStore statusStore)
        {
            _picklistFetcher = picklistFetcher;
            _picklistRepository = picklistRepository;
            _statusStore = statusStore;
        }

        public async Task RefreshPicklistMembers(Guid modelResourceId, IPipeline pipeline, TimeSpan timeout)
        {
            _statusStore.RefreshStarted(modelResourceId, pipeline.Id);
            using var timeoutSource = new CancellationTokenSource(timeout);
            try
            {
                var kind = PicklistUpdater.KeyKind(pipeline, PicklistKind.Integer, PicklistKind.String);
                var rows = await _picklistFetcher.FetchEnumMembers(pipeline, timeoutSource.Token).ConfigureAwait(false);
                _picklistRepository.UpdatePicklist(modelResourceId, new UserPicklist
                {
                    SourcePipelineId = pipeline.Id.Value,
                    Kind = kind,
                    Members = rows.Select(row => new PicklistMember { Value = PicklistUpdater.Text(row.Value.Value), Caption = PicklistUpdater.Text(row.Caption.Value) }).ToList()
                });
                _statusStore.RefreshFinished(modelResourceId, pipeline.Id);
            }
            catch (OperationCanceledException) when (timeoutSource.IsCancellationRequested)
            {
                _statusStore.RefreshTimedOut(modelResourceId, pipeline.Id);
                throw;
            }
            catch (Exception exception)
            {
                _statusStore.RefreshFailed(modelResourceId, pipeline.Id, exception);
                throw;
            }
        }
    }
}
