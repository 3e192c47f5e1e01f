/*
 * Localized exception with a fixed message that a view state cannot be created in a non-GET
 * request, paired with the common session-timeout error text.
 */
using GarmeFen.Portal.FrameworkScripts;
using Pelvazo.Exceptions;

namespace GarmeFen.Portal.ViewStates
{
    public class SessionExpiredException : LocalizedException
    {
        public SessionExpiredException() : base("ViewState cannot be created in non-GET request.", CommonText.Error_SessionTimeout)
        {
        }
    }
}
