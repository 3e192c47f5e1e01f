/*
 * Carries an error code and query part id for a failed calculation filter; every public
 * constructor funnels into the private one, which derives the help link from the code.
 * ForDrillThrough re-wraps the error with drill-through messages, and the query part id is exposed
 * as a log property.
 */
using System;
using Pelvazo.Exceptions;
using Pelvazo.Logging;

namespace GarmeFen.Resources.Query
{
	public class FilterByCalculationException : LocalizedException, ILoggableException
	{
		public CalculationFilterErrorCode ErrorCode { get; }

		public Guid QueryPartId { get; }

		public FilterByCalculationException(CalculationFilterErrorCode errorCode, string logMessage) : this(errorCode, logMessage, Guid.Empty) { }

		/// <summary>
		/// Keeps the caller's advanced message but uses the generic filter text as the simple one,
		/// with no query part id.
		/// </summary>
		public FilterByCalculationException(CalculationFilterErrorCode errorCode, string logMessage, string advancedErrorMessage) :
				this(errorCode, Guid.Empty, logMessage, advancedErrorMessage, ResourceText.Error_SimpleFilterError, null)
		{ }

		public FilterByCalculationException(CalculationFilterErrorCode errorCode, string logMessage, Guid queryPartId) :
				this(errorCode, queryPartId, logMessage, ResourceText.Error_SimpleFilterError, ResourceText.Error_SimpleFilterError)
		{ }

		private FilterByCalculationException(CalculationFilterErrorCode errorCode, Guid queryPartId,
			string logMessage, string advancedErrorMessage, string simpleErrorMessage, Exception innerException = null) :
				base(logMessage, advancedErrorMessage, simpleErrorMessage, innerException)
		{
			QueryPartId = queryPartId;
			ErrorCode = errorCode;
			HelpLink = QueryHelpCodes.ForCalculationFilterError(errorCode);
		}

		public FilterByCalculationException ForDrillThrough()
		{
			// Builds a new instance with the same code, id and log message, and makes the original
			// its inner exception.
			return new FilterByCalculationException(ErrorCode, QueryPartId, LogMessage, ResourceText.Error_SimpleDrillThroughError, ResourceText.Error_SimpleDrillThroughError, this);
		}

		public LogProperties GetLogProperties()
		{
			LogProperties props = new LogProperties();
			props.Add("QueryPartId", QueryPartId);
			return props;
		}
	}
}
