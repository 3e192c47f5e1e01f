/*
 * Signals that a notification's analysis can't be read, so the evaluator disables it. It carries
 * both IDs for logs and localized resource text.
 */
using GarmeFen.Core.Copilot.Notifications;
using GarmeFen.Resources;
using Pelvazo.Exceptions;

namespace GarmeFen.Portal.Copilot.Notifications
{
   internal class MissingAnalysisException(AINotificationConfig config) :
      LocalizedException(
         $"Couldn't find analysis with ID {config.ResourceId} to evaluate notification {config.Id}.",
         ResourceText.Error_CouldNotFindResource);
}
