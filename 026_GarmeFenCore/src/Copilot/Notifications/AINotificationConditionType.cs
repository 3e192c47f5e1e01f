/*
 * Distinguishes notification conditions on a current state from conditions on a transition.
 */
namespace GarmeFen.Core.Copilot.Notifications;

public enum AINotificationConditionType
{
    State,
    Transition
}
