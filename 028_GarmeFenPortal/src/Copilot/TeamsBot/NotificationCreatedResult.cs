using System;

namespace GarmeFen.Portal.Copilot.TeamsBot;

/// <summary>
/// The structured result of creating a monitor together with a notification.
/// </summary>
/// <param name="NotificationId">The ID of the newly created notification.</param>
/// <param name="Message">The alert message of the newly created notification.</param>
/// <param name="ScheduleCron">The ScheduleCron of the newly created notification.</param>
/// <param name="MonitorResourceId">The ID of the newly created monitor (resource) that the notification references.</param>
public record NotificationCreatedResult(Guid NotificationId, string Message, string ScheduleCron, Guid MonitorResourceId);
