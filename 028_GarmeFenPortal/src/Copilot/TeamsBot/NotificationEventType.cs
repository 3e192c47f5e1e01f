/*
 * Three kinds of notification event: transitional, state and periodic.
 */
namespace GarmeFen.Portal.Copilot.TeamsBot;

public enum NotificationEventType
{
    Transitional,
    State,
    Periodic
}
