using System.Collections.Generic;
using System.Linq;
using Pelvazo.FeatureSwitching;
using ObmeDor.Core;

namespace ObmeDor.Warehouse.MsSqlServer
{
    /// <summary>
    /// Sorts SQL Server error numbers into retryable and non-retryable sets. TimeoutExpired, -2, is
    /// a client-side number, not a server message.
    /// </summary>
    public static class MsSqlServerErrorCodes
    {
        #region Legal Error codes - use this section to document SQL error codes we expect to occur at different times during ETL

        public const int DuplicateKey = 2627;
        /// <summary>
        /// transaction (process ID %d) was deadlocked on resources with another process and has been chosen as the deadlock victim.  Rerun the transaction.
        /// </summary>
        public const int DeadlockVictim = 1205;
        /// <summary>
        /// Msg 2021, Level 16, State 0, Line 1
        /// The object queried has been modified during the life of the transaction. Retry query. If problem persists contact your SAP BW Administrator.
        /// http://blogs.msdn.com/b/sqlserverfaq/archive/2010/02/26/error-2021-the-object-has-been-modified.aspx
        /// appears it can be mixture of data type & a SELECT into (haven't succeeded in repro though)
        /// </summary>
        public const int EntityModifiedDuringDDLExecution = 2021;
        /// <summary>
        /// severity 5 error that occurs after sql server is able to accept a connection, but not yet respond to a valid client
        /// appears to be specific to command line tool doing bulk copy out (seen as message 'can't create connection to the database')
        /// </summary>
        public const int HandshakeTimeout = 258;
        /// <summary>
        /// appears to be some sort of harddrive related issue
        /// </summary>
        public const int ClrAssemblyLoadPermissionError = 10314;
        /// <summary>
        /// The query processor ran out of internal resources and could not produce a query plan. This is a rare event and only expected for extremely complex queries or queries that reference a very large number of tables or partitions. Please simplify the query. If you believe you have received this message in error, contact Customer Support Services for more information.
        /// </summary>
        public const int QueryPlanError = 8623;
        /// <summary>
        /// An object named '%.*ls' already exists in this database.
        /// </summary>
        public const int ObjectAlreadyExists = 2714;
        /// <summary>
        /// Could not allocate a new page for database '%.*ls' because of insufficient disk space in filegroup '%.*ls'. Create the necessary space by dropping objects in the filegroup or adding additional files to the filegroup.
        /// </summary>
        public const int InsufficientDiskSpaceForPage = 1101;
        /// <summary>
        /// Cannot allocate space in file '%.*ls' because the '%.*ls' file group is full.
        /// </summary>
        public const int InsufficientDiskSpaceForObject = 1105;
        /// <summary>
        /// Cannot insert or update a row of size %hu which is greater than the allowable maximum row size of %hu.
        /// </summary>
        public const int RowSizeExceeded = 511;
        /// <summary>
        /// Column names in each table must be unique. Column name '%.*ls' in table '%.*ls' is specified more than once.
        /// </summary>
        public const int InvalidColumnName = 207;
        /// <summary>
        /// Invalid object name '%.*ls'.
        /// </summary>
        public const int BadObject = 208;
        /// <summary>
        /// Ambiguous column name '%.*ls'.
        /// </summary>
        public const int AmbiguousColumnName = 209;
        /// <summary>
        /// Must declare the scalar variable "%.*ls".
        /// </summary>
        public const int UndeclaredTableVariable = 1087;
        /// <summary>
        /// The multi-part identifier "%ls" could not be bound.
        /// </summary>
        public const int MultiPartIdentifierCouldNotBeBound = 4104;
        /// <summary>
        /// The column prefix '%.*ls' does not match with a table name or alias name used in the query.
        /// </summary>
        public const int ColumnSpecifiedMultipleTimes = 8156;
        /// <summary>
        /// The %ls permission was denied on the object '%.*ls', database '%.*ls', schema '%.*ls'.
        /// </summary>
        public const int PermissionDeniedOnObject = 229;
        /// <summary>
        /// The %ls permission was denied on the column '%.*ls' of the object '%.*ls', database '%.*ls', schema '%.*ls'.
        /// </summary>
        public const int PermissionDeniedOnColumn = 230;
        /// <summary>
        /// The server principal "%.*ls" is not able to access the database "%.*ls" under the current security context.
        /// </summary>
        public const int PermissionDeniedOnDatabase = 916;
        /// <summary>
        /// Timeout expired. The timeout period elapsed prior to completion of the operation or the server is not responding. The statement has been terminated.
        /// </summary>
        public const int TimeoutExpired = -2;
        /// <summary>
        /// Internal Codes: 3878910 3843067 3729816 3153785 3774537
        /// Error: 40544, Severity: 20, State: 1.
        /// The database '%.*ls' has reached its size quota. Partition or delete data, drop indexes, or consult the documentation for possible resolutions.
        /// </summary>
        public const int AzureDatabaseQuotaReached = 40544;

        /// <summary>
        /// Error number 8632, Level 17, State 11.
        /// Internal error: An expression services limit has been reached. Please look for potentially complex expressions in your query, and try to simplify them.
        /// 
        /// http://msdn.microsoft.com/en-us/library/d2e06f36.aspx
        /// There are more than 128 columns used as column identifiers in a single statement. Reduce the number of column identifiers to 128 or fewer.
        /// 
        /// looks like related to quantifed vs non-quantified subqueries using IN/NOT IN syntax:
        ///     WHERE ... Id NOT IN (SELECT Id FROM ...)
        /// alternative:
        ///     WHERE NOT EXISTS(SELECT * FROM ... WHERE Id = ...Id ...)
        /// 
        /// there doesn't seem to be much we can actually do when we hit this limit - so pull out the risky statements already, e.g:
        /// 1) WHERE ... NOT IN (SELECT A FROM ...) 
        /// to 
        /// 1.1) INTO avoid #TempTable SELECT A FROM ...
        /// 1.2) WHERE ... NOT IN (SELECT A FROM #TempTable)
        /// </summary>
        public const int QueryIdentifiersLimitExceeded = 8632;


        
        #region error numbers below this line are observed when executing a SQL command that is invalid SQL, is invalid due to interactions between SQL Server and a data type or is otherwise fail-on-retry

        /// <summary>
        /// proven case: cardinality violation. Need real language type to target in ssql, since boxed type has a cast/constructor that isn't a real DB type.
        /// Unable to create constraint, see previous errors.
        /// ---> System.Data.SqlClient.SqlException: Conversion failed when converting from a character string to uniqueidentifier.
        /// </summary>
        public const int DataConversionError = 8114;
        #endregion 
        #endregion

        #region retryable/temporary error codes 

        /// <summary>
        /// Could not continue scan due to insufficient resources after the range between key %3!.*ls and key %4!.*ls was read. Retry the query.
        /// </summary>
        public const int BufferLatchTimeout = 845;
        /// <summary>
        /// Database is not currently available. Please retry connection later.
        /// </summary>
        public const int DatabaseNotCurrentlyAvailableRetryLater = 40613;
        /// <summary>
        /// ERR_UNKNOWNERROR(40197) The service has encountered an error processing your request. Please try again. Error code %d.
        /// spikey activity observed at around 15:30 (i.e. just before connection reset)
        /// </summary>
        public const int ErrorProcessingRequestTryAgain = 40197;
        /// <summary>
        /// An existing connection was forcibly closed by the remote host.
        /// </summary>
        public const int ExistingConnectionForciblyClosedByRemoteHost = 10054;
        /// <summary>
        /// A time out occurred while waiting for memory resources to execute the query. Re-run the query.
        /// </summary>
        public const int TimeoutWaitingForMemoryResources = 8645;
        /// <summary>
        /// Internal Codes: 46100052 Error: 9001, Severity: 21, State: 5
        /// The log for database 'SqlTableTest' is not available. Check the event log for related error messages. Resolve any errors and restart the database.
        /// </summary>
        public const int DatabaseLogNotAvailable = 9001;
        /// <summary>
        /// To increase available resources to the Azure SQL Database service (which reduces the likelihood of hitting resource limits and getting throttled), we've set a maximum time limit (24 hours) for any single persisted version store transaction. If you encounter this error, we recommend oject creation and data modification under non-snaphot isolation. Alternately, you can use a user transaction on a compatibility level 120 database under read committed snapshot isolation because explicit transactions no longer cause a problem with persisted version store cleanup.
        /// } Msg 40549, Level 16.
        /// </summary>
        public const int LongRunningTransaction = 40549;
        #endregion

        #region warehouse loader specific error codes

        /// <summary>
        /// Msg 515, Level 16, State 2, Line 1
        /// Cannot insert the value NULL into column 'OptLock', table 'SampleDb.dbo.SampleTable'; column does not allow nulls. INSERT fails.
        /// </summary>
        public const int InsertedNullValue = 515;
        #endregion


        /// <summary>
        /// Covers 12 numbers starting at IncorrectSyntax: 102 to 113 inclusive.
        /// </summary>
        private static IEnumerable<int> SyntaxErrorCodes() => 
            Enumerable.Range(IncorrectSyntax, 12)
                .Concat(VariousAggregationColumnIssues)
                .Concat(new[]
                {
                    IncorrectSyntaxNearKeyword, MustDeclareVariable, CannotFindObject, InvalidColumnName, BadObject, UndeclaredTableVariable, 
                    MultiPartIdentifierCouldNotBeBound, AmbiguousColumnName, ColumnSpecifiedMultipleTimes
                });

        /// <summary>
        /// Error numbers of GROUP BY and aggregate errors.
        /// </summary>
        private static IEnumerable<int> VariousAggregationColumnIssues // GROUP BY/Aggregate function errors
        {
            get
            {
                yield return 8118;
                yield return 8119;
                yield return 8120;
                yield return 8121;
                yield return 8126;
                yield return 8127;
            }
        }

        #region A timeout-specific retry shortens error retry cycle (e.g. to give a server chance to recover), whereas this is the likely channel for 'can't recover from this without human intervention' errors

        /// <summary>
        /// Database size quota reached
        /// Msg 40544, Level 20, State 1
        /// The database '%.*ls' has reached its size quota. Partition or delete data, drop indexes, or consult the documentation for possible resolutions.
        /// This is also thrown when hitting the server quota, but is worse than server quota and server quota will get this one.
        /// </summary>
        public const int DatabaseSizeQuotaReached = 40544;

        /// <summary>
        /// Msg 1087, Level 15, State 2, Procedure spSelect_ProductDomainMapping_UtilisedJobs, Line 4
        /// Must declare the scalar variable "@ProductDomainHierarchyCache".
        /// </summary>
        public const int MustDeclareVariable = 1087;
        #endregion

        #region syntax error service errors

        /// <summary>
        /// Msg 1088, Level 16, State 1, Procedure spDelete_UidQueryPerformance, Line 14
        /// Cannot find the object "#QueryPerformanceTempTable_002C34E6_9483_48E6_9234_88C2FB900AC7" because it does not exist or you do not have permissions.
        /// </summary>
        public const int CannotFindObject = 1088;

        /// <summary>
        /// Msg 102, Level 15, State 1, Line 10
        /// Incorrect syntax near 'ROUND'.
        /// </summary>
        public const int IncorrectSyntax = 102;

        /// <summary>
        /// Msg 156, Level 15, State 1, Line 4
        /// Incorrect syntax near the keyword 'END'.
        /// </summary>
        public const int IncorrectSyntaxNearKeyword = 156;
        #endregion

        /// <summary>
        /// A code listed here and also non-retryable would be ambiguous; callers decide which list
        /// wins.
        /// </summary>
        public static IEnumerable<int> RetryableErrorCodes
        {
            get
            {
                yield return DeadlockVictim;
                yield return EntityModifiedDuringDDLExecution;
                // ObjectAlreadyExists is treated as transient, so a retry is expected to succeed
                // after a clash, such as two runs creating the same object.
                yield return ObjectAlreadyExists;
                yield return BufferLatchTimeout;
                yield return DatabaseNotCurrentlyAvailableRetryLater;
                yield return TimeoutExpired;
                yield return ErrorProcessingRequestTryAgain;
                yield return ExistingConnectionForciblyClosedByRemoteHost;
                yield return TimeoutWaitingForMemoryResources;
                yield return DatabaseLogNotAvailable;
                yield return LongRunningTransaction;
            }
        }

        public static IEnumerable<int> NonRetryableErrorCodes
        {
            get
            {
                yield return DataConversionError;
                yield return QueryIdentifiersLimitExceeded;
                yield return RowSizeExceeded;
                yield return PermissionDeniedOnObject;
                yield return PermissionDeniedOnColumn;
                yield return PermissionDeniedOnDatabase;
                yield return InsufficientDiskSpaceForPage;
                yield return InsufficientDiskSpaceForObject;
                // HandshakeTimeout is in the non-retryable set even though it is a timeout.
                yield return HandshakeTimeout;
                yield return ClrAssemblyLoadPermissionError;
                yield return QueryPlanError;
                yield return DuplicateKey;
                yield return InsertedNullValue;

                // When the switch is on, the quota code 40544 is left out here; it is not in the
                // retryable set either.
                if (!ModellerCoreSwitch.RetryOnDatabaseQuotaReached.Enabled)
                    yield return AzureDatabaseQuotaReached;

                // Syntax codes are always non-retryable: running the same invalid SQL again fails
                // the same way.
                foreach (var errorCode in SyntaxErrorCodes())
                {
                    yield return errorCode;
                }
            }
        }
    }
}
