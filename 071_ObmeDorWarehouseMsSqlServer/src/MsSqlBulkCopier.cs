/*
 * Streams a data table into a SQL Server table with SqlBulkCopy and turns provider failures into
 * warehouse exceptions. The table is first wrapped in MsSqlDataSanitizer and then read through a
 * DataRowDataReader. The connection comes from a loan that is disposed when the method ends.
 * Columns are mapped by position to bracketed schema names. A timeout during commit and a
 * semaphore timeout become retryable exceptions. Overflow, format and null-insert failures are
 * rethrown with a summary of the row the reader was on.
 */
using System;
using System.Data.Common;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Linq;
using System.Runtime.ExceptionServices;
using Serilog;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Warehouse;

namespace ObmeDor.Warehouse.MsSqlServer
{
    public class MsSqlBulkCopier : IMsSqlBulkCopier
    {
        public void BulkCopy(Func<ILoaned<DbConnection>> getDbConnection, string destinationTableName, IDataTable data, int batchSize, ILogger logger)
        {
            // The parameter is reassigned so that the reader and the column mappings both work
            // from the sanitized view.
            data = new MsSqlDataSanitizer(data, logger);

            SqlConnection? connection;
            using (var loanedConnection = getDbConnection())
            {
                // The cast expects the loaned connection to be a SqlConnection; any other provider
                // fails here with InvalidCastException.
                connection = (SqlConnection)loanedConnection.Value;
                // UseInternalTransaction commits each batch in its own transaction, so a failure
                // rolls back only the current batch and earlier batches stay in the table.
                using (var reader = new DataRowDataReader(data))
                using (var bulkCopy = new SqlBulkCopy(connection,
                    SqlBulkCopyOptions.TableLock |
                    SqlBulkCopyOptions.KeepIdentity |
                    SqlBulkCopyOptions.UseInternalTransaction,
                    externalTransaction: null))
                {
                    bulkCopy.BatchSize = batchSize;
                    // A timeout of zero makes WriteToServer wait without limit.
                    bulkCopy.BulkCopyTimeout = 0; // no timeout

                    // Source ordinal j maps to the bracketed name, so a schema column "Order Id"
                    // at index 0 maps 0 to "[Order Id]".
                    bulkCopy.DestinationTableName = destinationTableName;

                    // explicitly map columns to avoid dependency on column order and RTS behaviour
                    data.Schema.Columns.ForEach((c, j) => bulkCopy.ColumnMappings.Add(j, FormatColumnNameForBulkCopy(c.ColumnName)));

                    try
                    {
                        bulkCopy.WriteToServer(reader);
                    }
                    catch (SqlTypeException)
                    {
                        // The original SqlTypeException is not attached; only the reader's row
                        // summary reaches the caller.
                        var errorText = $"Error with types when inserting data: ({reader.CurrentDataSummary})";
                        throw new WarehouseException(errorText);
                    }
                    catch(SqlException exception)
                    {
                        // Microsoft recommends that transient errors like "connection reset" also retry the entire batch - so we add this to the existing retries
                        if (exception.Number == MsSqlServerErrorCodes.TimeoutExpired &&
                            exception.StackTrace.Contains("System.Data.SqlClient.SqlBulkCopy.CommitTransaction()"))
                        {
                            // Only error -2 raised while committing becomes retryable. Every other
                            // SqlException is rethrown by the plain throw below, which keeps its
                            // stack.
                            throw new RetryableWarehouseException(exception);
                        }

                        throw;
                    }
                    catch (InvalidOperationException e) when (e.InnerException is OverflowException)
                    {
                        throw new DataOverflowException(reader.CurrentDataSummary, e);
                    }
                    catch (InvalidOperationException e) when (e.InnerException is FormatException)
                    {
                        throw new DataConversionException(reader.CurrentDataSummary, e);
                    }
                    catch (InvalidOperationException e) when (e.InnerException is SqlException innerException)
                    {
                        logger.Warning(e, "Invalid operation during bulk copy ({ErrorCode})", innerException.Number);

                        // Protect against errors like Timeout Expired raised as an InvalidOperationException with a nested SqlException
                        if (innerException.Message.ToLower().Contains("semaphore timeout period has expired"))
                        {
                            throw new RetryableWarehouseException(innerException);
                        }

                        // Rethrows the inner SqlException with its original stack trace, so
                        // callers see the SQL error rather than the wrapper.
                        ExceptionDispatchInfo.Capture(innerException).Throw();
                    }
                    catch (InvalidOperationException e) when (InsertedNullDataException.TryCreateFromException(e, out var insertedNullException))
                    {
                        // The filters are tried in order, so an InvalidOperationException that
                        // matches none of them propagates unchanged.
                        throw insertedNullException;
                    }
                }
            }
        }

        private static string FormatColumnNameForBulkCopy(string columnName) =>
            $"[{columnName}]";
    }
}
