/*
 * Decides whether a cube database on an Analysis Services server must be republished. It opens an
 * AMO server connection, looks up the database named by the database owner, and compares the
 * version stored on that database with AnalysisServicesCubeVersions.LatestVersion. The connection
 * is made either straight from the factory or through a retry policy that only tolerates
 * connection failures and one kind of file-loading operation error. A server without that database
 * yields false. Both the server and the database objects are disposed when the check ends.
 */
using System;
using System.Text.RegularExpressions;
using Autofac.AttributeExtensions;
using Microsoft.AnalysisServices;
using Serilog;
using Pelvazo.Logging;
using ObmeDor.Core.Cube;
using ObmeDor.Core.DomainModel;
using ObmeDor.Ssas.Common;
using Pelvazo.Utilities;

namespace ObmeDor.AnalyticEngine.AnalysisServices
{
    /// <summary>
    /// Registered once per container and exposed under both the Analysis Services judge interface
    /// and the generic judge interface, so both resolve to this same instance; it keeps no per-call
    /// state beyond its injected collaborators.
    /// </summary>
    [SingleInstance(As = new[] {typeof (IAnalysisServicesCubeNeedsRepublishingJudge), typeof(ObmeDor.Core.Analytics.ICubeNeedsRepublishingJudge<IAnalysisServicesServerConnectionInfo>)})]
    public class AnalysisServicesCubeNeedsRepublishingJudge : IAnalysisServicesCubeNeedsRepublishingJudge
    {
        private readonly IAmoServerConnectionFactory m_amoConnectionFactory;
        private readonly ICubeVersionRetriever m_cubeVersionRetriever;
        private readonly IDelayer m_delayer;

        public AnalysisServicesCubeNeedsRepublishingJudge(IAmoServerConnectionFactory connectionFactory,
                                                          ICubeVersionRetriever cubeVersionRetriever,
                                                          IDelayer delayer)
        {
            m_amoConnectionFactory = connectionFactory;
            m_cubeVersionRetriever = cubeVersionRetriever;
            m_delayer = delayer;
        }

        public bool NeedsRepublishing(IAnalysisServicesServerConnectionInfo connectionInfo, IReadOnlyDatabaseOwner databaseOwner, bool retryOnTransientFailure, ILogger logger, System.Threading.CancellationToken cancellationToken)
        {
            // With retryOnTransientFailure false, any connection exception escapes at once; with
            // true, ConnectToServerWithRetry may wait and retry before giving up.
            using (var server = retryOnTransientFailure ? ConnectToServerWithRetry(connectionInfo, logger, cancellationToken) : m_amoConnectionFactory.Create(connectionInfo))
            using (var databaseWithCube = GetDatabase(
                server,
                databaseOwner))
            {
                // FindByName gives null when no database has that name; this is answered as "no
                // republish needed" rather than treated as an error.
                if (databaseWithCube == null)
                {
                    return false;
                }

                // Strictly less than, so a cube already at LatestVersion answers false; with the
                // two versions declared in AnalysisServicesCubeVersion, a cube stamped 2016.0.01
                // answers true.
                return GetCubeVersion(databaseWithCube) < AnalysisServicesCubeVersions.LatestVersion;
            }
        }

        // Retries only a ConnectionException, or an OperationException whose message matches the
        // file-loading pattern; any other exception escapes on the first attempt. Waits start at
        // one minute with factor 2, the token stops further attempts, and after the limit of 5 the
        // last exception is rethrown.
        private Server ConnectToServerWithRetry(IAnalysisServicesServerConnectionInfo connectionInfo, ILogger logger, System.Threading.CancellationToken cancellationToken)
        {
            return Configure.Run(
                    Configure.Retry
                             .CancelOn(cancellationToken)
                             .When(
                                       exception =>
                                           {
                                               var connectionException = exception as ConnectionException;
                                               if (connectionException != null)
                                               {
                                                   return true;
                                               }

                                               var operationException = exception as OperationException;

                                               // ".*" stands for any object name, so a message such
                                               // as "An error occurred when loading the X, from the
                                               // file ..." qualifies; a new Regex is built on every
                                               // evaluation.
                                               return operationException != null
                                                      && new Regex(
                                                          "An error occurred when loading the .*, from the file").IsMatch(operationException.Message);
                                           })
                             .LogTo(
                                    logger)
                             .DelayExponentially(TimeSpan.FromMinutes(1), 2, m_delayer)
                             .GiveUpAndThrowLastAfter(5),
                    _ => m_amoConnectionFactory.Create(connectionInfo));
        }

        private static Database GetDatabase(Server server, IReadOnlyDatabaseOwner databaseOwner)
        {
            return server.Databases.FindByName(databaseOwner.DatabaseName);
        }

        private CubeVersion GetCubeVersion(Database database)
        {
            return m_cubeVersionRetriever.RetrieveCubeVersion(database);
        }
    }
}
