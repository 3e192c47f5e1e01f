/*
 * Keeps an in-memory refresh status for each pair of model resource and pipeline, held by a single
 * container-wide instance. Callers report a refresh start and then its finish, failure or timeout.
 * Readers ask whether a refresh is running, what the last outcome was and what the last error
 * message was. Only RefreshStarted creates an entry, so reports for a pair that never started are
 * ignored. Nothing in the store removes entries.
 */
using System;
using System.Collections.Concurrent;
using Autofac.AttributeExtensions;
using Pelvazo.Exceptions;
using ObmeDor.Core.DomainModel;

namespace ObmeDor.UI.Helper
{
    public interface IPicklistRefreshStatusStore
    {
        bool IsRefreshing(Guid modelResourceId, DomainObjectId pipelineId);
        LastRefreshResult? LastRefreshResult(Guid modelResourceId, DomainObjectId pipelineId);
        string LastRefreshErrorMessage(Guid modelResourceId, DomainObjectId pipelineId);

        void RefreshStarted(Guid modelResourceId, DomainObjectId pipelineId);
        void RefreshFinished(Guid modelResourceId, DomainObjectId pipelineId);
        void RefreshFailed(Guid modelResourceId, DomainObjectId pipelineId, Exception exception);
        void RefreshTimedOut(Guid modelResourceId, DomainObjectId pipelineId);
    }

    [SingleInstance(As = new[] { typeof(IPicklistRefreshStatusStore) })]
    public class PicklistRefreshStatusStore : IPicklistRefreshStatusStore
    {
        // Keyed by a value tuple, so two keys match when both the resource id and the pipeline id
        // compare equal.
        private readonly ConcurrentDictionary<(Guid modelResourceId, DomainObjectId pipelineId), PicklistRefreshStatus> _picklistStatuses = new ConcurrentDictionary<(Guid modelResourceId, DomainObjectId pipelineId), PicklistRefreshStatus>();

        public bool IsRefreshing(Guid modelResourceId, DomainObjectId pipelineId)
        {
            // An unknown pair counts as not refreshing.
            return _picklistStatuses.TryGetValue((modelResourceId, pipelineId), out var status) && status.IsRunning;
        }

        public LastRefreshResult? LastRefreshResult(Guid modelResourceId, DomainObjectId pipelineId)
        {
            // Returns null both for an unknown pair and for a pair that has started but never
            // completed.
            if (_picklistStatuses.TryGetValue((modelResourceId, pipelineId), out var status) && status.LastRefreshResult != null)
            {
                return status.LastRefreshResult.Value;
            }
            return null;
        }

        public string LastRefreshErrorMessage(Guid modelResourceId, DomainObjectId pipelineId)
        {
            // Returns null for an unknown pair. Otherwise it returns the message last stored by
            // RefreshFailed, which later starts, finishes and timeouts leave unchanged.
            return _picklistStatuses.TryGetValue((modelResourceId, pipelineId), out var status) ? status.ErrorMessage : null;
        }

        public void RefreshStarted(Guid modelResourceId, DomainObjectId pipelineId)
        {
            // GetOrAdd reuses an existing entry. While a refresh runs again, the previous outcome
            // and error message stay readable.
            _picklistStatuses.GetOrAdd((modelResourceId, pipelineId), _ => new PicklistRefreshStatus()).RefreshStarted();
        }

        public void RefreshFinished(Guid modelResourceId, DomainObjectId pipelineId)
        {
            // Uses TryGetValue instead of GetOrAdd, so a finish report without a prior start
            // changes nothing.
            if (_picklistStatuses.TryGetValue((modelResourceId, pipelineId), out var status))
            {
                status.RefreshFinished();
            }
        }

        public void RefreshFailed(Guid modelResourceId, DomainObjectId pipelineId, Exception exception)
        {
            if (_picklistStatuses.TryGetValue((modelResourceId, pipelineId), out var status))
            {
                status.RefreshFailed(exception);
            }
        }

        public void RefreshTimedOut(Guid modelResourceId, DomainObjectId pipelineId)
        {
            if (_picklistStatuses.TryGetValue((modelResourceId, pipelineId), out var status))
            {
                status.RefreshTimedOut();
            }
        }
    }

    /// <summary>
    /// Mutable status for one pair. IsRunning tracks an active refresh, and LastRefreshResult keeps
    /// the most recent completed outcome.
    /// </summary>
    public class PicklistRefreshStatus
    {
        public bool IsRunning { get; private set; }
        public LastRefreshResult? LastRefreshResult { get; private set; }
        public string ErrorMessage { get; private set; }

        public void RefreshStarted()
        {
            IsRunning = true;
        }

        public void RefreshFinished()
        {
            LastRefreshResult = Helper.LastRefreshResult.Successful;
            IsRunning = false;
        }

        public void RefreshFailed(Exception exception)
        {
            LastRefreshResult = Helper.LastRefreshResult.Failed;
            // Only failures set ErrorMessage; the finish and timeout transitions don't touch it.
            ErrorMessage = exception.FlattenMessage();
            IsRunning = false;
        }

        public void RefreshTimedOut()
        {
            LastRefreshResult = Helper.LastRefreshResult.TimedOut;
            IsRunning = false;
        }
    }
}
