using System;
using System.Runtime.Serialization;

namespace Pelvazo.Exceptions
{
    /// <summary>
    /// An error that carries, beside its log message (in English, for the logs, also its <see cref="Exception.Message"/>),
    /// a localized message for the user: the advanced message gives details, the simple message is for users who
    /// need fewer (the advanced message when none is given).
    /// </summary>
    [Serializable]
    public class LocalizedException : Exception
    {
        private const string AdvancedErrorMessageKey = "AdvancedErrorMessage";
        private const string SimpleErrorMessageKey = "SimpleErrorMessage";

        private readonly string _advancedErrorMessage;
        private readonly string _simpleErrorMessage;

        public LocalizedException()
        {
        }

        public LocalizedException(string logMessage, string advancedErrorMessage)
            : this(logMessage, advancedErrorMessage, null, null)
        {
        }

        public LocalizedException(string logMessage, string advancedErrorMessage, string simpleErrorMessage)
            : this(logMessage, advancedErrorMessage, simpleErrorMessage, null)
        {
        }

        public LocalizedException(string logMessage, string advancedErrorMessage, Exception innerException)
            : this(logMessage, advancedErrorMessage, null, innerException)
        {
        }

        public LocalizedException(string logMessage, string advancedErrorMessage, string simpleErrorMessage, Exception innerException)
            : base(logMessage, innerException)
        {
            _advancedErrorMessage = advancedErrorMessage;
            _simpleErrorMessage = simpleErrorMessage;
        }

        protected LocalizedException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            _advancedErrorMessage = info.GetString(AdvancedErrorMessageKey);
            _simpleErrorMessage = info.GetString(SimpleErrorMessageKey);
        }

        /// <summary>The message for the logs; the same as <see cref="Exception.Message"/>.</summary>
        public string LogMessage => Message;

        /// <summary>The localized message for the user, with details.</summary>
        public virtual string AdvancedErrorMessage => _advancedErrorMessage;

        /// <summary>The localized message for users who need fewer details; the advanced message when none was given.</summary>
        public virtual string SimpleErrorMessage => _simpleErrorMessage ?? AdvancedErrorMessage;

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue(AdvancedErrorMessageKey, _advancedErrorMessage);
            info.AddValue(SimpleErrorMessageKey, _simpleErrorMessage);
        }
    }
}
