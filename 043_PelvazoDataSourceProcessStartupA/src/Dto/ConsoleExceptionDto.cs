/*
 * Exception details for the console as a tree, with each node's children held in InnerExceptions.
 */
#region

using System;

#endregion

namespace Pelvazo.DataSourceProcess.Startup.Api.Dto
{
    public class ConsoleExceptionDto
    {
        public string Message { get; set; }
        public string StackTrace { get; set; }
        public string ExceptionType { get; set; }
        public bool IsAggregateException { get; set; }
        /// <summary>
        /// Starts as an empty array, not null, so readers can loop over it without a null check.
        /// </summary>
        public ConsoleExceptionDto[] InnerExceptions { get; set; } = Array.Empty<ConsoleExceptionDto>();
        public bool IsRetryableException { get; set; }
    }
}
