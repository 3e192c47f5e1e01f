using System;
using System.Collections.Generic;
using System.Linq;

namespace GarmeFen.Core.Copilot.Notifications;

/// <summary>
/// Interface for the AI Notification repository.
/// </summary>
public interface IAINotificationRepository
{
    /// <summary>
    /// Gets a notification configuration by its ID.
    /// </summary>
    /// <param name="id">The notification configuration ID.</param>
    /// <returns>The notification configuration, or null if not found.</returns>
    AINotificationConfig GetConfigById(Guid id);

    /// <summary>
    /// Gets all notification configurations for a specific user.
    /// </summary>
    /// <param name="userId">The user ID.</param>
    /// <returns>A list of notification configurations for the specified user.</returns>
    IReadOnlyList<AINotificationConfig> GetConfigsByUserId(string userId);

    /// <summary>
    /// Gets all notification configurations associated with a specific conversation.
    /// </summary>
    /// <param name="conversationId">The conversation ID.</param>
    /// <returns>A list of notification configurations for the specified conversation.</returns>
    IReadOnlyList<AINotificationConfig> GetConfigsByConversation(string conversationId);

    /// <summary>
    /// Gets all active notification configurations.
    /// </summary>
    /// <returns>A list of all active notification configurations.</returns>
    IReadOnlyList<AINotificationConfig> GetActiveConfigs();

    /// <summary>
    /// Adds a new notification configuration.
    /// </summary>
    /// <param name="config">The notification configuration to add.</param>
    void AddConfig(AINotificationConfig config);

    /// <summary>
    /// Updates an existing notification configuration.
    /// </summary>
    /// <param name="config">The notification configuration to update.</param>
    void UpdateConfig(AINotificationConfig config);

    /// <summary>
    /// Deletes a notification configuration by its ID.
    /// </summary>
    /// <param name="id">The notification configuration ID.</param>
    void DeleteConfig(Guid id);

    /// <summary>
    /// Adds a new evaluation result.
    /// </summary>
    /// <param name="evaluation">The evaluation result to add.</param>
    void AddEvaluation(AINotificationEvaluation evaluation);

    /// <summary>
    /// Gets all evaluation results for a specific notification configuration.
    /// </summary>
    /// <param name="configId">The notification configuration ID.</param>
    /// <returns>A list of evaluation results for the specified configuration.</returns>
    IReadOnlyList<AINotificationEvaluation> GetEvaluationsByConfigId(Guid configId);

    /// <summary>
    /// Gets the most recent evaluation results for a specific notification configuration since a given time.
    /// </summary>
    /// <param name="configId">The notification configuration ID.</param>
    /// <param name="since">The time from which to retrieve evaluations.</param>
    /// <returns>A list of recent evaluation results for the specified configuration.</returns>
    IReadOnlyList<AINotificationEvaluation> GetRecentEvaluationsByConfigId(Guid configId, DateTimeOffset since);

    /// <summary>
    /// Gets the latest successful evaluation for a specific notification configuration.
    /// </summary>
    /// <param name="configId">The notification configuration ID.</param>
    /// <returns>The latest successful evaluation, or null if none exists.</returns>
    AINotificationEvaluation GetLatestSuccessfulEvaluation(Guid configId);
}
