/*
 * Declares an internal exception whose constructor passes a log message and an advanced error
 * message unchanged to LocalizedException.
 */
using Pelvazo.Exceptions;

namespace GarmeFen.Portal.Copilot.Notifications
{
    internal class NotificationEvaluatorException: LocalizedException
    {
        public NotificationEvaluatorException(string logMessage, string advancedErrorMessage): base(logMessage, advancedErrorMessage)
        { }
    }
}
