/*
 * Runs an asynchronous warehouse operation and converts any failure into the exception types the
 * rest of the system handles. SQL errors are first checked for retryability, then mapped by error
 * number to specific exceptions, and otherwise wrapped as general warehouse exceptions.
 * Cancellation, existing warehouse exceptions, some data source and session errors, and exceptions
 * flagged to always throw pass through untouched. Everything else is wrapped. Catch clauses are
 * tested in order, so the pass-through clauses must stay above the final general catch or they
 * would be wrapped.
 */
using System;
using System.Data.SqlClient;
using System.Threading.Tasks;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.Exceptions;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Warehouse;
using Pelvazo.Exceptions;

namespace ObmeDor.Warehouse.MsSqlServer
{
    public class MsSqlServerWarehouseExceptionHandlingStrategy : IExceptionHandlingStrategy
    {
        const int TableLimitReachedErrorNumber = 1101;
        const int DataspaceLimitReachedErrorNumber = 1105;
        const int DuplicateKeySqlErrorNumber = 2627;
        const int ClrAssemblyLoadPermissionErrorNumber = 10314;
        const int QueryPlanGenerationFailedErrorNumber = 8623;
        const int QueryIdentifiersLimitExceededErrorNumber = 8632;
        const int QueryDataConversionFailedErrorNumber = 8114;
        const int NullValueInNotNullableColumnErrorNumber = 515;
        /// <summary>
        /// Substring searched for in InvalidOperationException messages to recognise the
        /// MultipleActiveResultSets case.
        /// </summary>
        const string MultipleActiveResultSetsExceptionText = "MultipleActiveResultSets";

        public async Task<T> TryExecuteAsync<T>(Func<Task<T>> action)
        {
            try
            {
                // ConfigureAwait(false) avoids resuming on the caller's synchronization context
                // after the await.
                return await action().ConfigureAwait(false);
            }
            catch (InvalidCastException exception)
            {
                throw new WarehouseException(exception);
            }
            catch (InvalidOperationException exception)
            {
                // When 2 queries are running in the same session, a transient error can cause one of them to throw
                // a InvalidOperationException.  This specific message can help us identify it so that the error
                // can be fixed to use a new connection.
                if (IsMultipleActiveResultSetsErrorCausedByOtherOperationsFailing(exception))
                {
                    // Throwing OperationCanceledException so that the primary error handler can throw the original exception
                    // and this one will get swallowed and ignored.
                    throw new OperationCanceledException();
                }

                throw new WarehouseException(exception);
            }
            catch (SqlException exception) when (exception.IsRetryable())
            {
                throw new RetryableWarehouseException(exception);
            }
            catch (SqlException exception)
            {
                // Both the table limit and data space limit numbers are reported as insufficient
                // disk space.
                if (exception.Number is TableLimitReachedErrorNumber or DataspaceLimitReachedErrorNumber)
                {
                    throw new InsufficientDiskSpaceException(exception);
                }

                if (exception.Number == DuplicateKeySqlErrorNumber)
                {
                    throw new DuplicateKeyException(exception);
                }

                if (exception.Number == ClrAssemblyLoadPermissionErrorNumber)
                {
                    throw new ClrAssemblyLoadPermissionErrorException(exception);
                }

                if (exception.Number == QueryPlanGenerationFailedErrorNumber)
                {
                    throw new QueryPlanGenerationErrorException(exception);
                }

                if (exception.Number == QueryIdentifiersLimitExceededErrorNumber)
                {
                    throw new QueryIdentifiersLimitExceededException(exception);
                }

                if (exception.Number == QueryDataConversionFailedErrorNumber)
                {
                    throw new QueryDataConversionException(exception);
                }
                
                // Error 515, a null inserted into a not-nullable column, is reported as a null in
                // a warehouse key column.
                if (exception.Number == NullValueInNotNullableColumnErrorNumber)
                {
                    throw new NullValueInWarehouseKeyColumnException(exception);
                }

                // SQL errors whose numbers are not in the list above become general warehouse
                // exceptions.
                throw new WarehouseException(exception);
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (DataTableSchemaDuplicateColumnException)
            {
                throw;
            }
            catch (WarehouseException)
            {
                throw;
            }
            catch (DataSourceTableReadException exception) when (exception.TransientError)
            {
                throw;
            }
            catch (DataSourceException)
            {
                throw;
            }
            catch (WampSessionLostException)
            {
                throw;
            }
            catch (Exception exception)
            {
                // The AlwaysThrow extension decides which exceptions must escape unwrapped. All
                // other exceptions are wrapped.
                if (exception.AlwaysThrow())
                {
                    throw;
                }
                
                throw new WarehouseException(exception);
            }
        }

        /// <summary>
        /// This is an ordinal, case-sensitive substring test on the exception message text.
        /// </summary>
        static bool IsMultipleActiveResultSetsErrorCausedByOtherOperationsFailing(InvalidOperationException ex)
            => ex.Message.Contains(MultipleActiveResultSetsExceptionText);
    }
}
