/*
 * Exception for OLAP queries that timed out, carrying log, advanced and simple messages. Because
 * it is an OlapException, catch blocks for that base type also handle it.
 */
using Pelvazo.Query;

namespace GarmeFen.Resources.Olap.QueryTracking
{
	class QueryTimedOutException : OlapException
	{
		public QueryTimedOutException(string logMessage, string advancedErrorMessage, string simpleErrorMessage) : base(logMessage, advancedErrorMessage, simpleErrorMessage)
		{
		}
	}
}
