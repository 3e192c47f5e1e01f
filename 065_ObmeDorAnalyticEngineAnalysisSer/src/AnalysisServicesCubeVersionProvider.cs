/*
 * Reads the version stamped on the cube database that a database owner names, opening a new AMO
 * connection through the connection provider on each call, and separately reports the latest
 * version this code defines. The server and database objects are disposed before LoadCubeVersion
 * returns.
 */
using Microsoft.AnalysisServices;
using ObmeDor.Core.Cube;
using ObmeDor.Core.DomainModel;
using ObmeDor.Ssas.Common;

namespace ObmeDor.AnalyticEngine.AnalysisServices
{
    internal class AnalysisServicesCubeVersionProvider : ICubeVersionProvider
    {
        readonly ICubeVersionRetriever m_cubeVersionRetriever;
        readonly IAmoServerConnectionProvider m_amoServerConnectionProvider;
        readonly IReadOnlyDatabaseOwner m_databaseOwner;

        public AnalysisServicesCubeVersionProvider(
            ICubeVersionRetriever cubeVersionRetriever,
            IAmoServerConnectionProvider amoServerConnectionProvider,
            IReadOnlyDatabaseOwner databaseOwner)
        {
            m_cubeVersionRetriever = cubeVersionRetriever;
            m_amoServerConnectionProvider = amoServerConnectionProvider;
            m_databaseOwner = databaseOwner;
        }

        public CubeVersion LoadCubeVersion()
        {
            using (var server = m_amoServerConnectionProvider.CreateAmoServerConnection())
            using (var databaseWithCube = GetDatabase(server, m_databaseOwner))
            {
                if(databaseWithCube == null)
                {
                    // Null here means the server has no database with that name; callers must
                    // handle it before comparing with LatestCubeVersion.
                    return null;
                }

                return m_cubeVersionRetriever.RetrieveCubeVersion(databaseWithCube);
            }
        }

        /// <summary>
        /// Returns the static LatestVersion without contacting the server.
        /// </summary>
        public CubeVersion LatestCubeVersion()
        {
            return AnalysisServicesCubeVersions.LatestVersion;
        }

        private static Database GetDatabase(Server server, IReadOnlyDatabaseOwner databaseOwner)
        {
            return server.Databases.FindByName(databaseOwner.DatabaseName);
        }
    }
}
