/*
 * Runs an operation on a pooled ADOMD connection with retries and turns failures into the
 * program's own exceptions. Run calls RunAdomdSafeRecursive, which retries on metadata cache
 * expiry or a lost connection. Any other AdomdException gets one more attempt on a fresh pooled
 * connection. The outer handlers then map whatever remains and invalidate the can-query cache for
 * most failures. TrackedRun instead wraps the operation in a tracked or untracked command runner
 * and does no retrying or mapping of its own.
 */
#region

using System;
using System.Reflection;
using Microsoft.AnalysisServices.AdomdClient;
using Serilog;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Resources.Olap;
using GarmeFen.Resources.Olap.Connection.Adomd;
using GarmeFen.Resources.Olap.QueryTracking;
using GarmeFen.Resources.Olap.QueryTracking.Adomd;
using Pelvazo.Olap.Amo;
using Pelvazo.Pooling;
using Pelvazo.Query;
using Pelvazo.Text;
using Pelvazo.Utilities;
using IDatabaseConnectionInfo = GarmeFen.Core.Resources.DataSources.IDatabaseConnectionInfo;

#endregion

namespace Pelvazo.Olap.Adomd;

public static class SafeAdomdCommandRunner
{
    public static void Run(ICubeConnectionInfo cubeConnectionInfo, Action<AdomdConnection> operation, ICanQueryCache canQueryCache)
    {
        try
        {
            // The outer catches also receive exceptions thrown by the second attempt inside the
            // inner catch.
            try
            {
                using IPooledResourceContext<AdomdConnection> connectionContext = StaticAdomdConnectionFactory.Instance.GetConnectionContext(cubeConnectionInfo);
                RunAdomdSafeRecursive(operation, connectionContext.Resource, cubeConnectionInfo);
            }
            catch (AdomdException adomdException)
            {
                // An error response with this code skips the second attempt. The outer
                // AdomdErrorResponseException handler turns it into a timeout OlapException.
                if (IfIsUtils.IfIs<AdomdErrorResponseException>(adomdException, exception => exception.ErrorCode == -1056178127))
                {
                    throw;
                }
                // Try once more on a fresh pooled connection, without further retries
                using IPooledResourceContext<AdomdConnection> retryContext = StaticAdomdConnectionFactory.Instance.GetConnectionContext(cubeConnectionInfo);
                // A maxDepth of -1 disables both retry branches of RunAdomdSafeRecursive, so this
                // second attempt is a single call.
                RunAdomdSafeRecursive(operation, retryContext.Resource, cubeConnectionInfo, -1);
            }
        }
        catch (ArgumentException e)
        {
            // ArgumentException and its subclasses are reported as an invalid connection string,
            // and this branch leaves the can-query cache as it is.
            Log.Information(e,
                            "Error with connection string while executing ADOMD command against {Server}/{Database}/{Cube}",
                            cubeConnectionInfo.Server, cubeConnectionInfo.DatabaseName, cubeConnectionInfo.CubeName);
            string msg = OlapText.DataSourceConnectionFailed.FormatWith(cubeConnectionInfo.Server) + OlapText.DataSourceConnectionFailedInvalidConnectionString;
            throw new CubeConnectionFailedException("Invalid connection string", msg, e);
        }
        catch (AdomdErrorResponseException e)
        {
            // Error codes are matched as signed ints. Any code not listed is rethrown unchanged,
            // and only the -1055391743 branch invalidates the cache.
            if (e.ErrorCode is -1056178127)
            {
                throw new OlapException("Query timed out.", OlapText.QueryFailure_Timeout, OlapText.QueryFailure_Timeout, e) {ASErrorCode = e.ErrorCode.ToPlainString()};
            }
            if (e.ErrorCode is -1056047102 or -1056964586)
            {
                throw new MdxSyntaxErrorException(e);
            }
            if (e.ErrorCode is -1055391705)
            {
                throw new CubeSecurityExpressionInvalidException(e);
            }
            if (e.ErrorCode is -1056178141)
            {
                throw new InsufficientConnectingUserPermissionException(e);
            }
            if (e.ErrorCode is -1055391743)
            {
                Log.Information(e, "Error connecting to {Server}/{Database}/{Cube}", cubeConnectionInfo.Server, cubeConnectionInfo.DatabaseName, cubeConnectionInfo.CubeName);
                canQueryCache.InvalidateCache(cubeConnectionInfo);
                throw new UnableToFindOrConnectToCubeException(cubeConnectionInfo.DatabaseName, StaticEffectiveQueryUserProvider.Instance().QueryUser(cubeConnectionInfo.ServerConnectionInfo).UserName, e);
            }
            throw;
        }
        catch (OlapException e) // Including CubeSecurityException and query failures e.g. SSAS error 3238658208 (too many tuples); do NOT wrap these with CubeConnectionFailedException - rethrow.
        {
            // The cache is invalidated for every OlapException. Only
            // FetchEffectiveRolesFailedException is wrapped; all others keep their type.
            canQueryCache.InvalidateCache(cubeConnectionInfo);
            if (e is FetchEffectiveRolesFailedException)
            {
                throw new CubeConnectionFailedException("Failed to connect to cube server '" + cubeConnectionInfo.Server + "'", OlapText.DataSourceConnectionFailed.FormatWith(cubeConnectionInfo.Server), e);
            }
            throw;
        }
        catch (Exception e)
        {
            // Anything not matched above invalidates the cache and is logged at Information. It is
            // then rethrown as a CubeConnectionFailedException that carries the formatted text in
            // two arguments.
            canQueryCache.InvalidateCache(cubeConnectionInfo);
            Log.Information(e, "Error executing ADOMD command against {Server}/{Database}/{Cube}", cubeConnectionInfo.Server, cubeConnectionInfo.DatabaseName, cubeConnectionInfo.CubeName);
            string? errorString = OlapText.DataSourceConnectionFailed.FormatWith(cubeConnectionInfo.Server);
            throw new CubeConnectionFailedException("Connection to cube server '" + cubeConnectionInfo.Server + "' failed", errorString, errorString, e);
        }
    }

    /// <summary>
    /// The runner is disposed when the operation returns or throws. Exceptions pass through here
    /// unchanged, so callers such as FetchQueryResultXml map them.
    /// </summary>
    public static void TrackedRun(ICubeConnectionInfo cubeConnectionInfo, Action<IAdomdCommandRunner> operation, ICanQueryCache canQueryCache)
    {
        using IAdomdCommandRunner adomdCommandRunner = CreateCommandRunner(cubeConnectionInfo, canQueryCache);
        operation(adomdCommandRunner);
    }

    private static IAdomdCommandRunner CreateCommandRunner(ICubeConnectionInfo cubeConnectionInfo, ICanQueryCache canQueryCache)
    {
        int               batchId         = QueryBatchIdHelper.CurrentId;
        IQueryTracker     queryTracker    = QueryTrackerProvider.GetQueryTracker();
        // The tracked runner is used only for a web-method call whose current batch id the tracker
        // accepts.
        IAdomdCommandRunner adomdCommandRunner = QueryBatchIdHelper.IsWebMethodCall && queryTracker.IsBatchIdTrackable(batchId)
                                                    ? new TrackedAdomdRunner(batchId, cubeConnectionInfo, canQueryCache, queryTracker)
                                                    : new UntrackedAdomdRunner(cubeConnectionInfo, canQueryCache);
        return adomdCommandRunner;
    }

    /// <summary>
    /// With the default maxDepth of 3, the operation runs at most four times: each retry of either
    /// kind lowers the depth, and at 0 the failure propagates. Exceptions that are neither cache
    /// expiry nor retryable propagate at once.
    /// </summary>
    private static void RunAdomdSafeRecursive(Action<AdomdConnection> operation, AdomdConnection connection, ICubeConnectionInfo cubeConnectionInfo, int maxDepth = 3)
    {
        try
        {
            operation(connection);
        }
        catch (AdomdCacheExpiredException)
        {
            if (maxDepth <= 0)
            {
                throw;
            }
            // pooled connections keep their metadata cache...
            connection.RefreshMetadata();
            // Cache expiry is retried on the same connection after its metadata refresh.
            // --maxDepth lowers the local value before passing it on.
            RunAdomdSafeRecursive(operation, connection, cubeConnectionInfo, --maxDepth);
        }
        catch (Exception e) when (maxDepth > 0 && IsRetryable(e))
        {
            // Assume we got disconnected via idle connection timeout, tear down this connection and retry
            Log.Information(e, e.Message);
            Log.Debug("Drop cube connection and retry {Server}/{Database}/{Cube}", cubeConnectionInfo.Server, cubeConnectionInfo.DatabaseName, cubeConnectionInfo.CubeName);
            // The failed connection is closed and the pool refreshed before a new pooled
            // connection is taken. That new context is disposed when the recursive call ends,
            // while the caller still releases the original one.
            connection.Close(true);
            StaticAdomdConnectionFactory.Instance.RefreshPool(cubeConnectionInfo);
            using IPooledResourceContext<AdomdConnection> connectionContext = StaticAdomdConnectionFactory.Instance.GetConnectionContext(cubeConnectionInfo);
            RunAdomdSafeRecursive(operation, connectionContext.Resource, cubeConnectionInfo, --maxDepth);
        }
    }

    /// <summary>
    /// True for an error response with exactly this code, or for an AdomdConnectionException whose
    /// message matches the connection-broken text. For any other exception type, both sides compare
    /// null and give false.
    /// </summary>
    private static bool IsRetryable(Exception e)
        => (e as AdomdErrorResponseException)?.ErrorCode == unchecked((int)0x8065000a) ||
           IsConnectionTimedOutOrLost((e as AdomdConnectionException)?.Message);

    // NB AdomdConnectionException doesn't appear to have an exported unique cause we can check.
    private static string? ConnectionTimeOutOrLostMessage()
        => (string?) typeof(AdomdConnectionException)
                    .Assembly.GetType("Microsoft.AnalysisServices.AdomdClient.XmlaSR")
                    ?.GetProperty("ConnectionBroken", BindingFlags.Static | BindingFlags.Public)
                    ?.GetValue(null);

    /// <summary>
    /// A null or empty message never matches. The expected text is read on each call by reflection
    /// from the static ConnectionBroken property of the XmlaSR type in the AdomdClient assembly. If
    /// that type or property is absent, the lookup gives null and nothing matches.
    /// </summary>
    private static bool IsConnectionTimedOutOrLost(string? message)
        => message.IsNotEmpty() &&
           message == ConnectionTimeOutOrLostMessage();
}
