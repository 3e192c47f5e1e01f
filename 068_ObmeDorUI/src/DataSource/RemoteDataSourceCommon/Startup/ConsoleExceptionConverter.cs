/*
 * Rebuilds exceptions from console DTOs sent by a data source process. Each DTO turns into a
 * RemoteAggregateProcessException or a RemoteProcessException, depending on its aggregate flag,
 * and inner DTOs go through the same path recursively. Both exception types keep the remote
 * message, stack trace and type name string instead of recreating the original type. The remote
 * stack trace stays visible even though these exceptions are never thrown locally.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.DataSourceProcess.Startup.Api.Dto;
using Pelvazo.Utilities;

namespace ObmeDor.UI.DataSource.RemoteDataSourceCommon.Startup
{
    public class ConsoleExceptionConverter
    {
        public Exception FromSerializationModel(ConsoleExceptionDto exception)
        {
            return InnerFromSerializationModel(exception);
        }

        private Exception InnerFromSerializationModel(ConsoleExceptionDto exception)
        {
            if (exception.IsAggregateException)
            {
                return new RemoteAggregateProcessException(
                    exception.Message,
                    exception.StackTrace,
                    exception.ExceptionType,
                    exception.InnerExceptions.Select(FromSerializationModel).ToList());
            }

            // A non-aggregate DTO may have at most one inner exception: SingleOrDefault gives null
            // for none and throws InvalidOperationException for two or more.
            return new RemoteProcessException(
                exception.Message,
                exception.StackTrace,
                exception.ExceptionType,
                exception.InnerExceptions.SingleOrDefault().Safe(FromSerializationModel));
        }
    }

    public class RemoteAggregateProcessException : AggregateException
    {
        public RemoteAggregateProcessException(string message, string stackTrace, string exceptionType, IList<Exception> innerExceptions)
            : base(message, innerExceptions)
        {
            StackTrace = stackTrace;
            ExceptionType = exceptionType;
        }

        public string ExceptionType { get; }

        /// <summary>
        /// The override returns the stack trace recorded remotely. The base property would stay
        /// null for an exception that is created here and never thrown.
        /// </summary>
        public override string StackTrace { get; }
    }

    public class RemoteProcessException : Exception
    {
        public RemoteProcessException(string message, string stackTrace, string exceptionType, Exception? innerException)
            : base(message, innerException)
        {
            StackTrace = stackTrace;
            ExceptionType = exceptionType;
        }

        public string ExceptionType { get; }

        public override string StackTrace { get; }
    }
}
