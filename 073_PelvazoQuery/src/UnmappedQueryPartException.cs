/*
 * Reports a query part that could not be mapped: the log message names its id, while the
 * caption-formatted QueryText.Error_UnmappedQueryPart text serves as both the advanced and the
 * simple message and is also kept in QueryPartDiagnosisMessage.
 */
using System; 
using Pelvazo.Query.QueryParts;

namespace Pelvazo.Query
{
    public class UnmappedQueryPartException : OlapException
    {
        public Guid QueryPartId { get; }

        public String QueryPartDiagnosisMessage { get; }

        public UnmappedQueryPartException(Guid queryPartId, String caption)
            : base("Unmapped query part " + queryPartId, FormatMessage(caption), FormatMessage(caption))
        {
            QueryPartId = queryPartId;
            QueryPartDiagnosisMessage = FormatMessage(caption);
        }

        private static String FormatMessage(String caption)
        {
            return String.Format(QueryText.Error_UnmappedQueryPart, caption);
        }
    }
}
