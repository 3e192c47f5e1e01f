/*
 * Carries OLAP query failures with two error codes kept in the exception's Data dictionary rather
 * than in fields. GetLogProperties reports both codes, and subclasses extend it by overriding. The
 * constructors only pass the log, advanced and simple messages and the inner exception on to
 * LocalizedException.
 */
using System;
using System.Runtime.Serialization;
using GarmeFen.Core;
using Pelvazo.Exceptions;
using PelvazoLog = Pelvazo.Logging;

namespace Pelvazo.Query
{
    [Serializable]
    public class OlapException : LocalizedException, PelvazoLog::ILoggableException
    {
        public OlapErrorCode ErrorCode
        {
            // Returns OlapErrorCode's default value when the key was never set or holds another
            // type, because the as-cast yields null and GetValueOrDefault replaces it.
            get { return (this.Data["ErrorCode"] as OlapErrorCode?).GetValueOrDefault(); }
            set { this.Data["ErrorCode"] = value; }
        }

        public String ASErrorCode
        {
            // Null when never set.
            get { return this.Data["ASErrorCode"] as String; }
            set { this.Data["ASErrorCode"] = value; }
        }

        public OlapException()
        {
        }

        public OlapException(String logMessage, String advancedErrorMessage)
            : base(logMessage, advancedErrorMessage)
        {
        }

        public OlapException(String logMessage, String advancedErrorMessage, String simpleErrorMessage)
            : base(logMessage, advancedErrorMessage, simpleErrorMessage)
        {
        }

        public OlapException(String logMessage, String advancedErrorMessage, Exception exception)
            : base(logMessage, advancedErrorMessage, exception)
        {
        }

        public OlapException(String logMessage, String advancedErrorMessage, String simpleErrorMessage, Exception exception)
            : base(logMessage, advancedErrorMessage, simpleErrorMessage, exception)
        {
        }

        protected OlapException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        public virtual PelvazoLog.LogProperties GetLogProperties()
        {
            // Both values are read through the properties, so an unset code is logged as the
            // default code and an unset AS code as null.
            return new PelvazoLog.LogProperties
            {
                ["ErrorCode"] = ErrorCode,
                ["ASErrorCode"] = ASErrorCode
            };
        }
    }
}
