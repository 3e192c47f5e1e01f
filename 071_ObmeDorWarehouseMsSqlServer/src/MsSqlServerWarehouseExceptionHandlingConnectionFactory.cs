/*
 * Decorates another connection factory so that failures while opening a connection become
 * warehouse exceptions. SQL, invalid operation and null argument errors are logged and wrapped. A
 * Win32 error carrying the invalid username or password code becomes a credentials exception, and
 * any other Win32 error propagates unchanged.
 */
using System.ComponentModel;
using ObmeDor.Core.Warehouse;
using System;
using System.Data.Common;
using System.Data.SqlClient;
using Serilog;

namespace ObmeDor.Warehouse.MsSqlServer
{
    public class MsSqlServerWarehouseExceptionHandlingConnectionFactory : IConnectionFactory
    {
        IConnectionFactory _wrappedConnectionFactory;
        /// <summary>
        /// Windows native error code compared against Win32Exception.NativeErrorCode.
        /// </summary>
        private const int InvalidUserNameOrPasswordErrorCode = 1326;

        public MsSqlServerWarehouseExceptionHandlingConnectionFactory(IConnectionFactory wrappedConnectionFactory)
        {
            this._wrappedConnectionFactory = wrappedConnectionFactory;
        }
        public DbConnection OpenConnection()
        {
            try
            {
                return _wrappedConnectionFactory.OpenConnection();
            }
            catch (SqlException exception)
            {
                // Logs through the static Serilog logger at debug level, then wraps the error so
                // callers only need to handle WarehouseException.
                Log.Debug(exception, "Can't open sql connection");
                throw new WarehouseException(exception);
            }
            catch (InvalidOperationException exception)
            {
                Log.Debug(exception, "Can't open sql connection");
                throw new WarehouseException(exception);
            }
            catch (ArgumentNullException exception)
            {
                Log.Debug(exception, "Can't open sql connection");
                throw new WarehouseException(exception);
            }
            catch (Win32Exception exception)
            {
                Log.Debug(exception, "Can't open sql connection");
                // Only this specific native code is translated. Every other Win32 error keeps its
                // original type and stack because it is rethrown with a bare throw.
                if (exception.NativeErrorCode == InvalidUserNameOrPasswordErrorCode)
                {
                    throw new MsSqlServerWarehouseInvalidCredentialsException(exception);
                }

                // A bare throw keeps the original stack trace.
                throw;
            }
        }
    }
}
