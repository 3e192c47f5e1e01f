/*
 * Diagnostic for the configured database. It opens a SQL connection, runs a select that must
 * return a fixed string, and creates a table inside a rolled-back transaction to test write
 * rights. When no connection string is configured, the check is skipped. Each failure becomes a
 * DiagnosticException with a database icon and an HTML list of resolution steps. A malformed
 * connection string is reported separately from other connection failures, and both are logged
 * through Serilog's static logger.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Globalization;
using Autofac.AttributeExtensions;
using Serilog;
using GarmeFen.Core.Persistence;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.StyleSheets;
using Pelvazo.Text;

namespace GarmeFen.Portal.Pages.Diagnostics
{
    [SingleInstance(As = new[] { typeof(DatabaseConnectionDiagnostic) })]
    public class DatabaseConnectionDiagnostic : IDiagnostic
    {
        private readonly IDatabaseConfigurationStore _databaseConfigurationStore;
        private readonly IUrlHelperFactory _urlHelperFactory;

        public DatabaseConnectionDiagnostic(IDatabaseConfigurationStore databaseConfigurationStore, IUrlHelperFactory urlHelperFactory)
        {
            _databaseConfigurationStore = databaseConfigurationStore;
            _urlHelperFactory = urlHelperFactory;
        }

        public void Execute()
        {
            var connectionString = _databaseConfigurationStore.DatabaseConfiguration?.DbConnectionString;
            // A missing configuration and a missing connection string both end here without error.
            if (connectionString is null) return;

            try
            {
                using var sqlCon = new SqlConnection(connectionString);
                sqlCon.Open();
                // The query check runs before the write check. A DiagnosticException from either
                // one passes through the catch blocks below unchanged.
                EnsureDatabaseIsQueryable(sqlCon);
                EnsureDatabaseIsWritable(sqlCon);
                sqlCon.Close();
            }
            catch (DiagnosticException)
            {
                throw;
            }
            catch (ArgumentException ex)
            {
                var stepsToResolve = new List<string>
                {
                    DiagnosticText.DatabaseConnectionInvalidConnectionString.FormatWith(_urlHelperFactory.Create().Action("Index","Admin")
                        )
                };
                Log.Error(ex, "Invalid connection string");
                throw CreateDiagnosticsException(DiagnosticText.DatabaseConnectionStringInvalidMessage, ex, stepsToResolve);
            }
            catch (Exception ex)
            {
                var stepsToResolve = new List<string>
                {
                    DiagnosticText.DatabaseConnectionEnsureSQLServerIsRunning,
                    DiagnosticText.DatabaseConnectionCheckSecurity,
                    DiagnosticText.DatabaseConnectionCheckServerAndDatabaseName.FormatWith(_urlHelperFactory.Create().Action("Index","Admin"))
                };
                Log.Error(ex,
                    "Unable to connect to database. Details: " + TryGetConnectionStringDetails(connectionString));
                throw CreateDiagnosticsException(DiagnosticText.DatabaseConnectionUnableToConnect, ex, stepsToResolve);
            }
        }

        // Summarizes the server, database, integrated security flag and user ID for the log,
        // leaving out the password. If the string cannot be parsed, it returns a placeholder
        // instead of throwing, so building the log message does not raise a new exception.
        private static string TryGetConnectionStringDetails(string sConn)
        {
            try
            {
                SqlConnectionStringBuilder connBuilder = new SqlConnectionStringBuilder(sConn);
                var useIntegratedSecurity = connBuilder.IntegratedSecurity;
                return "Server: \"" + connBuilder.DataSource + "\"; Database: \"" + connBuilder.InitialCatalog
                    + "\"; IntegratedSecurity: \"" + useIntegratedSecurity.ToString(CultureInfo.InvariantCulture)
                    + "\"; UserName: \"" + connBuilder.UserID + "\";";
            }
            catch (Exception)
            {
                return "(Could not parse connection string)";
            }
        }

        private static void EnsureDatabaseIsQueryable(SqlConnection sqlCon)
        {
            var command = sqlCon.CreateCommand();
            // Selects a fixed literal. The value read back must equal it, with case ignored.
            command.CommandText = "SELECT 'Pelvazo Business Intelligence Database Diagnostic check'";
            string result;
            using (var reader = command.ExecuteReader())
            {
                reader.Read();
                result = ((SqlString)reader.GetSqlValue(0)).Value;
            }
            if (!result.Equals("Pelvazo Business Intelligence Database Diagnostic check", StringComparison.OrdinalIgnoreCase))
            {
                throw new DiagnosticException(DiagnosticText.DatabaseConnectionQueryFailed);
            }
        }

        private static void EnsureDatabaseIsWritable(SqlConnection sqlCon)
        {
            try
            {
                var command = sqlCon.CreateCommand();
                // Creates a table inside a transaction and rolls it back. This tests the right to
                // create tables without leaving a table behind.
                command.CommandText = "BEGIN TRANSACTION CREATE TABLE TestTable (ColumnName varchar(1)) ROLLBACK;";
                command.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                var stepsToResolve = new List<string>
                {
                    DiagnosticText.DatabaseConnectionCheckSecurity
                };
                throw CreateDiagnosticsException(DiagnosticText.DatabaseConnectionUpdatedFailed, ex, stepsToResolve);
            }
        }

        // Shared builder for the database failures. It attaches the database error icon and
        // heading, and renders the steps as an HTML list.
        private static DiagnosticException CreateDiagnosticsException(string message, Exception ex, IEnumerable<string> stepsToResolve)
        {
            return new DiagnosticException(message, ex)
            {
                Icon = new EmbeddedImage(typeof(ResourceNames).Assembly, "GarmeFen.Portal.Pages.Diagnostics.DatabaseConnectionError.svg"),
                Heading = DiagnosticText.DatabaseConnectionHeading,
#pragma warning disable RS0030 // Do not used banned APIs
                StepsToResolve = stepsToResolve.FormatHtmlList()
#pragma warning restore RS0030 // Do not used banned APIs
            };
        }
    }
}
