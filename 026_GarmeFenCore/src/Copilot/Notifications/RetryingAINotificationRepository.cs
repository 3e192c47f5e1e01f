/*
 * Each public method forwards one call to the SQL repository by handing it, as a delegate, to the
 * retry runner's RunWithRetry and returning whatever that produces.
 */
using System;
using System.Collections.Generic;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Persistence.Sql;

namespace GarmeFen.Core.Copilot.Notifications;

/// <summary>
/// Decorates the SQL AI notification repository so every operation is wrapped with the standard SQL retry policy.
/// Registered automatically as the default <see cref="IAINotificationRepository"/>.
/// </summary>
[SingleInstance(As = new[] { typeof(IAINotificationRepository) })]
public class RetryingAINotificationRepository : IAINotificationRepository
{
    // Does the actual SQL work; it is reached only through delegates given to the runner, never
    // called directly.
    private readonly ISqlAINotificationRepository sqlRepository;
    private readonly ISqlPersistenceRetryableOperationRunner retryableOperationRunner;

    // Both dependencies are stored as given with no null check, so a missing one surfaces only
    // when the first operation runs.
    public RetryingAINotificationRepository(
        ISqlAINotificationRepository sqlRepository,
        ISqlPersistenceRetryableOperationRunner retryableOperationRunner)
    {
        this.sqlRepository = sqlRepository;
        this.retryableOperationRunner = retryableOperationRunner;
    }

    // The lambda captures the id so the runner receives a parameterless call it can invoke without
    // knowing the arguments.
    public AINotificationConfig GetConfigById(Guid id) =>
        retryableOperationRunner.RunWithRetry(() => sqlRepository.GetConfigById(id));

    public IReadOnlyList<AINotificationConfig> GetConfigsByUserId(string userId) =>
        retryableOperationRunner.RunWithRetry(() => sqlRepository.GetConfigsByUserId(userId));

    public IReadOnlyList<AINotificationConfig> GetConfigsByConversation(string conversationId) =>
        retryableOperationRunner.RunWithRetry(() => sqlRepository.GetConfigsByConversation(conversationId));

    // No arguments need capturing here, so the method group is passed instead of a lambda.
    public IReadOnlyList<AINotificationConfig> GetActiveConfigs() =>
        retryableOperationRunner.RunWithRetry(sqlRepository.GetActiveConfigs);

    // The wrapped call returns nothing, so this lambda binds to a RunWithRetry overload that takes
    // a delegate without a result.
    public void AddConfig(AINotificationConfig config) =>
        retryableOperationRunner.RunWithRetry(() => sqlRepository.AddConfig(config));

    public void UpdateConfig(AINotificationConfig config) =>
        retryableOperationRunner.RunWithRetry(() => sqlRepository.UpdateConfig(config));

    public void DeleteConfig(Guid id) =>
        retryableOperationRunner.RunWithRetry(() => sqlRepository.DeleteConfig(id));

    public void AddEvaluation(AINotificationEvaluation evaluation) =>
        retryableOperationRunner.RunWithRetry(() => sqlRepository.AddEvaluation(evaluation));

    public IReadOnlyList<AINotificationEvaluation> GetEvaluationsByConfigId(Guid configId) =>
        retryableOperationRunner.RunWithRetry(() => sqlRepository.GetEvaluationsByConfigId(configId));

    // Both configId and since are captured and passed to the SQL repository unchanged.
    public IReadOnlyList<AINotificationEvaluation> GetRecentEvaluationsByConfigId(Guid configId, DateTimeOffset since) =>
        retryableOperationRunner.RunWithRetry(() => sqlRepository.GetRecentEvaluationsByConfigId(configId, since));

    public AINotificationEvaluation GetLatestSuccessfulEvaluation(Guid configId) =>
        retryableOperationRunner.RunWithRetry(() => sqlRepository.GetLatestSuccessfulEvaluation(configId));
}
