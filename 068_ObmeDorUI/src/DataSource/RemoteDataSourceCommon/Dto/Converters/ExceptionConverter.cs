/*
 * Converts exceptions into ExceptionDto trees and back. A DataSourceTableReadException is not
 * serialized itself: its inner exception is serialized instead, and its TransientError becomes
 * IsRetryableException. An AggregateException keeps all of its inner exceptions, while any other
 * exception keeps at most its single InnerException, and each child goes through the same steps.
 * Going back, a DTO becomes a Startup.RemoteAggregateProcessException or a
 * Startup.RemoteProcessException that keeps the remote message, stack trace and type name.
 */
using System;
using System.Linq;
using Pelvazo.Collections;
using Pelvazo.DataSourceProcess.Host.Api.Dto;
using ObmeDor.Core.Exceptions;
using Pelvazo.Utilities;

namespace ObmeDor.UI.DataSource.RemoteDataSourceCommon.Dto.Converters
{
    public class ExceptionConverter
    {
        public ExceptionDto ToSerializationModel(Exception exception)
        {
            if (exception is DataSourceTableReadException)
            {
                var exceptionDto = InnerToSerializationModel(exception.InnerException);
                // Only the unwrapped top-level DTO gets the transient flag. Every other DTO,
                // including nested ones, keeps false.
                exceptionDto.IsRetryableException = ((DataSourceTableReadException) exception).TransientError;
                return exceptionDto;
            }
            return InnerToSerializationModel(exception);
        }

        private ExceptionDto InnerToSerializationModel(Exception exception)
        {
            var aggregateException = exception as AggregateException;
            // An AggregateException contributes all of its InnerExceptions. Any other exception
            // contributes its single InnerException through ToEnumerableOrEmpty.
            var inner = 
                (aggregateException?.InnerExceptions.AsEnumerable() ?? exception.InnerException.ToEnumerableOrEmpty());
            // Children pass through the public ToSerializationModel, so a nested
            // DataSourceTableReadException is unwrapped as well.
            var innerConverted = inner.Select(ToSerializationModel).ToArray();

            return new ExceptionDto
            {
                Message = exception.Message,
                StackTrace = exception.StackTrace,
                ExceptionType = exception.GetType().ToString(),
                IsAggregateException = aggregateException != null,
                IsRetryableException = false,
                InnerExceptions = innerConverted,
            };
        }

        #region Convert from model
        public Exception FromSerializationModel(ExceptionDto exception)
        {
            return InnerFromSerializationModel(exception);
        }

        private Exception InnerFromSerializationModel(ExceptionDto exception)
        {
            if (exception.IsAggregateException)
            {
                return new Startup.RemoteAggregateProcessException(
                    exception.Message,
                    exception.StackTrace,
                    exception.ExceptionType,
                    exception.InnerExceptions.Select(FromSerializationModel)
                        .ToList());
            }
            return new Startup.RemoteProcessException(
                exception.Message,
                exception.StackTrace,
                exception.ExceptionType,
                exception.InnerExceptions.SingleOrDefault().Safe(FromSerializationModel));
        }

        #endregion
    }

    public class RemoteAggregateProcessException : AggregateException
    {
        public override string StackTrace { get; }
    }

    public class RemoteProcessException : Exception
    {
        public override string StackTrace { get; }
    }
}
