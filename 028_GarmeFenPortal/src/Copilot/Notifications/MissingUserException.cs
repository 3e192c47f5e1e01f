/*
 * Signals that a notification's owner no longer exists, so the evaluator disables it. It carries
 * the IDs for logs and a localized message with the user ID.
 */
using GarmeFen.Core.Copilot.Notifications;
using GarmeFen.Core.Security;
using Pelvazo.Exceptions;
using Pelvazo.Text;

namespace GarmeFen.Portal.Copilot.Notifications
{
   internal class MissingUserException(AINotificationConfig config) :
      LocalizedException(
         $"Couldn't find user with ID {config.UserId} to evaluate notification {config.Id}.",
         SecurityText.UserNotFound.FormatWith(config.UserId));
}
