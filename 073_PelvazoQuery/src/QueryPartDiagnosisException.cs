/*
 * Ties an OLAP query failure to the query part that caused it by storing that part's Guid in the
 * exception's Data, next to the inherited error codes. The diagnosis-based constructors chain into
 * the Guid constructors and then copy the help link and error code. GetLogProperties adds the Guid
 * to the base class's log properties.
 */
using System;
using System.Runtime.Serialization;
using GarmeFen.Core;
using Pelvazo.Query.Diagnosis;
using PelvazoLog = Pelvazo.Logging;

namespace Pelvazo.Query
{
    [Serializable]
    public sealed class QueryPartDiagnosisException : OlapException
    {
        public Guid FaultyQueryPartId
        {
            // Guid.Empty when no query part id was set, as after the parameterless constructor.
            get { return (this.Data["FaultyQueryPartId"] as Guid?) ?? Guid.Empty; }
            private set { this.Data["FaultyQueryPartId"] = value; }
        }

        public QueryPartDiagnosisException()
        {
        }

        public QueryPartDiagnosisException(QueryPartDiagnosis diagnosis)
            : this(diagnosis.QueryPart.Guid, diagnosis.TechnicalMessage, diagnosis.AdvancedMessage, diagnosis.SimpleMessage ?? QueryText.Error_Query)
        {
            // These are set after the chained constructor runs because they come from the
            // diagnosis, not from constructor parameters.
            HelpLink = diagnosis.HelpLink;
            ErrorCode = diagnosis.ErrorCode;
        }

        public QueryPartDiagnosisException(QueryPartDiagnosis diagnosis, Exception innerException)
            : this(diagnosis.QueryPart.Guid, diagnosis.TechnicalMessage, diagnosis.AdvancedMessage, diagnosis.SimpleMessage ?? QueryText.Error_Query, innerException)
        {
            HelpLink = diagnosis.HelpLink;
            ErrorCode = diagnosis.ErrorCode;
        }

        /// <summary>
        /// Sets only the id; the messages stay at the base class defaults.
        /// </summary>
        public QueryPartDiagnosisException(Guid queryPartId)
        {
            FaultyQueryPartId = queryPartId;
        }

        public QueryPartDiagnosisException(Guid queryPartId, String logMessage)
            : base(logMessage, Pelvazo.Exceptions.ExceptionText.AdvancedErrorMessage)
        {
            FaultyQueryPartId = queryPartId;
        }

        public QueryPartDiagnosisException(Guid queryPartId, String logMessage, String advancedErrorMessage)
            : base(logMessage, advancedErrorMessage)
        {
            FaultyQueryPartId = queryPartId;
        }

        public QueryPartDiagnosisException(Guid queryPartId, String logMessage, String advancedErrorMessage, String simpleErrorMessage)
            : base(logMessage, advancedErrorMessage, simpleErrorMessage)
        {
            FaultyQueryPartId = queryPartId;
        }

        public QueryPartDiagnosisException(Guid queryPartId, String logMessage, String advancedErrorMessage, String simpleErrorMessage, Exception exception)
            : base(logMessage, advancedErrorMessage, simpleErrorMessage, exception)
        {
            FaultyQueryPartId = queryPartId;
        }

        private QueryPartDiagnosisException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        public override PelvazoLog.LogProperties GetLogProperties()
        {
            var logProperties = base.GetLogProperties();

            logProperties["FaultyQueryPartId"] = FaultyQueryPartId;

            return logProperties;
        }
    }
}
