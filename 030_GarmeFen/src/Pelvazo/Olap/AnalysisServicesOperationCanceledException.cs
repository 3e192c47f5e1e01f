/*
 * Defines the OLAP exception raised when an Analysis Services operation is cancelled. Every
 * constructor passes straight through to OlapException. The one-string constructor supplies a
 * fixed log message, a technical message built from a resource format, and the cancelled-query
 * text as the simple message.
 */
using System;
using System.Runtime.Serialization;
using GarmeFen.Resources.Olap;
using GarmeFen.Resources.Query;
using QueryText = GarmeFen.Resources.Query.QueryText;
using Pelvazo.Query;

namespace Pelvazo.Olap
{
    [Serializable]
        public class AnalysisServicesOperationCanceledException : OlapException
        {
            /// <summary>
            /// The caller's description is placed into the technical-message format next to a fixed
            /// numeric code string, so only the description differs between instances.
            /// </summary>
            public AnalysisServicesOperationCanceledException(string errorDescription)
                : base("An MDX error has occurred",
                       string.Format(OlapText.QueryResponseError_Technical, "3239837698", errorDescription),
                       QueryText.Error_QueryCancelled)
            {
            }

            public AnalysisServicesOperationCanceledException()
            {
            }

            public AnalysisServicesOperationCanceledException(string logMessage, string advancedErrorMessage)
                : base(logMessage, advancedErrorMessage)
            {
            }

            public AnalysisServicesOperationCanceledException(string logMessage, string advancedErrorMessage, string simpleErrorMessage)
                : base(logMessage, advancedErrorMessage, simpleErrorMessage)
            {
            }

            public AnalysisServicesOperationCanceledException(string logMessage, string advancedErrorMessage, Exception exception)
                : base(logMessage, advancedErrorMessage, exception)
            {
            }

            public AnalysisServicesOperationCanceledException(string logMessage, string advancedErrorMessage, string simpleErrorMessage, Exception exception)
                : base(logMessage, advancedErrorMessage, simpleErrorMessage, exception)
            {
            }

            /// <summary>
            /// Required by the Serializable contract so the exception can be rebuilt from
            /// serialized data.
            /// </summary>
            protected AnalysisServicesOperationCanceledException(SerializationInfo info, StreamingContext context)
                : base(info, context)
            {
            }
        }
}
