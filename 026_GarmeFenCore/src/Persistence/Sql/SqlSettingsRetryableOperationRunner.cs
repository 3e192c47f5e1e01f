/*
 * Runs operations through a base runner that gets a clock, a logger and a fixed retry strategy,
 * and retries only on SQL deadlocks or change conflicts.
 */
using System;
using System.Data.Linq;
using System.Data.SqlClient;
using Autofac.AttributeExtensions;
using Serilog;
using GarmeFen.Core.Settings.New;
using Pelvazo.Logging;
using Pelvazo.Time;
using Pelvazo.Utilities;

namespace GarmeFen.Core.Persistence.Sql
{
	[SingleInstance(As = new []{ typeof( ISqlSettingsRetryableOperationRunner ) })]
	public class SqlSettingsRetryableOperationRunner : LoggingRetryableOperationRunner, ISqlSettingsRetryableOperationRunner
	{
		private const int DeadlockVictimSqlNumber = 1205;

		// The strategy gets 3 and 1000 as arguments and uses IsRetryableException to decide which
		// failures to retry.
		public SqlSettingsRetryableOperationRunner( ILogger logger, IClock clock )
			: base( clock, logger, new FixedLegacyRetryStrategy( 3, 1000, IsRetryableException ) )
		{ }

		public static bool IsRetryableException( Exception exception )
		{
			// Returns true only for SQL error 1205 (deadlock victim) or a LINQ to SQL
			// ChangeConflictException.
			return exception.IfIs<SqlException>( sqle => sqle.Number == DeadlockVictimSqlNumber )
				|| exception is ChangeConflictException;
		}
	}
}
