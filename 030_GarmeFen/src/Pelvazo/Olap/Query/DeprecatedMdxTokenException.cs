using System;
using Pelvazo.Exceptions;

namespace Pelvazo.Olap.Query
{
    /// <summary>
    /// An MDX text uses a user token that is no longer replaced ($CurrentSid, $CurrentUserName,
    /// $CurrentEmail): the message for the log, the localized text for the user. Written from
    /// MdxUserParameterPopulator, its one thrower.
    /// </summary>
    [Serializable]
    public class DeprecatedMdxTokenException : LocalizedException
    {
        public DeprecatedMdxTokenException(string message, string localizedMessage) : base(message, localizedMessage)
        {
        }
    }
}
