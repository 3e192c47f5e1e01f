using System.Data.SqlClient;
using GarmeFen.Core.Settings;

namespace GarmeFen.Core.Persistence.Sql
{
    /// <summary>
    ///     Creates SqlCommand objects with the correct defaults / specified options
    /// </summary>
    public static class SqlCommandFactory
    {
        /// <summary>
        ///     Creates a default <see cref="SqlCommand" />
        /// </summary>
        /// <returns></returns>
        public static SqlCommand Create()
        {
            // The timeout is read from ApplicationSettings.Current on every call, so a settings
            // change applies to commands created afterwards but never to ones already built.
            return new SqlCommand()
            {
                CommandTimeout = ApplicationSettings.Current.DatabaseCommandTimeoutSeconds
            };
        }

        /// <summary>
        ///     Creates a <see cref="SqlCommand" /> with text
        /// </summary>
        /// <param name="cmdText">The text of the query.</param>
        /// <returns></returns>
        public static SqlCommand Create(string cmdText)
        {
            // Same timeout rule as the parameterless overload; cmdText is passed through unchanged
            // and may be set later if null.
            return new SqlCommand(cmdText)
            {
                CommandTimeout = ApplicationSettings.Current.DatabaseCommandTimeoutSeconds
            };
        }

        /// <summary>
        ///     Creates a <see cref="SqlCommand" /> with text and attached to a connection
        /// </summary>
        /// <param name="cmdText">The text of the query.</param>
        /// <param name="connection">The <see cref="SqlConnection" /> in which the <see cref="SqlCommand" /> executes.</param>
        /// <returns></returns>
        public static SqlCommand Create(string cmdText, SqlConnection connection)
        {
            // The command is only attached to the connection; opening and closing it stays with
            // the caller.
            return new SqlCommand(cmdText, connection)
            {
                CommandTimeout = ApplicationSettings.Current.DatabaseCommandTimeoutSeconds
            };
        }

        /// <summary>
        ///     Creates a <see cref="SqlCommand" /> with text, attached to a connection and transaction
        /// </summary>
        /// <param name="cmdText">The text of the query.</param>
        /// <param name="connection">The <see cref="SqlConnection" /> in which the <see cref="SqlCommand" /> executes.</param>
        /// <param name="transaction">
        ///     The <see cref="SqlTransaction" /> in which the <see cref="SqlCommand" /> executes. Can be
        ///     <b>null</b>.
        /// </param>
        /// <returns></returns>
        public static SqlCommand Create(string cmdText, SqlConnection connection, SqlTransaction transaction)
        {
            // A null transaction is accepted, so callers can use this overload whether or not a
            // transaction is active.
            return new SqlCommand(cmdText, connection, transaction)
            {
                CommandTimeout = ApplicationSettings.Current.DatabaseCommandTimeoutSeconds
            };
        }
    }
}
