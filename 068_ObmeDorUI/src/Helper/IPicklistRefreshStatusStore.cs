/*
 * Declares a picklist refresh status store keyed by model resource id and pipeline id. It offers
 * queries for running state, last result and last error message, plus notifications for start,
 * finish, failure and time-out.
 */
using System;
using ObmeDor.Core.DomainModel;

namespace ObmeDor.UI.Helper;

public interface IPicklistRefreshStatusStore {
    bool IsRefreshing(Guid modelResourceId, DomainObjectId pipelineId);
    LastRefreshResult? LastRefreshResult(Guid modelResourceId, DomainObjectId pipelineId);
    string? LastRefreshErrorMessage(Guid modelResourceId, DomainObjectId pipelineId);
    void RefreshStarted(Guid modelResourceId, DomainObjectId pipelineId);
    void RefreshFinished(Guid modelResourceId, DomainObjectId pipelineId);
    void RefreshFailed(Guid modelResourceId, DomainObjectId pipelineId, Exception exception);
    void RefreshTimedOut(Guid modelResourceId, DomainObjectId pipelineId);
}
