/*
 * Localized exception whose constructor forwards a log message and a more detailed error message,
 * unchanged, to the LocalizedException base.
 */
using Pelvazo.Exceptions;

namespace GarmeFen.Core.Licensing
{
    public class LicenseLimitReachedException : LocalizedException
    {
        public LicenseLimitReachedException(string logMessage, string advancedErrorMessage)
            : base(logMessage, advancedErrorMessage)
        {
        }
    }
}
