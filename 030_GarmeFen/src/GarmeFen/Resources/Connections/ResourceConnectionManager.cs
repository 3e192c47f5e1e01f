/*
 * Picks the default Analysis Services server, catalog and cube for a user's organization, and
 * checks whether a given cube connection still works. Servers come from the connection provider,
 * filtered by storage type. Catalogs come from the AMO data manager, and cubes come from a
 * provider built per organization, server and database, optionally limited to native cubes. The
 * public methods turn OlapException into false or null, so the private helpers let lookup failures
 * propagate. A chosen cube must pass the can-query service, and messages for invalid connections
 * come from a builder created per server.
 */
using JetBrains.Annotations;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Resources.Olap.Connection.Amo;
using GarmeFen.Core.Security;
using Pelvazo.Collections;
using Pelvazo.CubeModel;
using Pelvazo.Exceptions;
using Pelvazo.Olap;
using Pelvazo.Query;
using Pelvazo.Query.Connections;
using System;
using System.Linq;
using System.Collections.Generic;

namespace GarmeFen.Resources.Connections
{
    public class ResourceConnectionManager : IResourceConnectionManager
    {
        /// <summary>
        /// All collaborators are injected and stored without null checks, and this class keeps no
        /// cache of its own: each call goes back to them.
        /// </summary>
        private readonly IAllAnalysisServicesConnectionProvider _analysisServicesConnectionProvider;
        private readonly IAmoServerDataManager _amoServerDataManager;
        private readonly ICubeProviderFactory _cubeProviderFactory;
        private readonly ICanQueryService _canQueryService;
        private readonly IInvalidConnectionMessageBuilderFactory _invalidConnectionMessageBuilderFactory;
        private readonly IProfileOptions _profileOptions;

        public ResourceConnectionManager(IAllAnalysisServicesConnectionProvider analysisServicesConnectionProvider, IAmoServerDataManager amoServerDataManager,
            ICubeProviderFactory cubeProviderFactory, ICanQueryService canQueryService,
            IInvalidConnectionMessageBuilderFactory invalidConnectionMessageBuilderFactory, IProfileOptions profileOptions)
        {
            _analysisServicesConnectionProvider = analysisServicesConnectionProvider;
            _amoServerDataManager = amoServerDataManager;
            _cubeProviderFactory = cubeProviderFactory;
            _canQueryService = canQueryService;
            _invalidConnectionMessageBuilderFactory = invalidConnectionMessageBuilderFactory;
            _profileOptions = profileOptions;
        }

        /// <summary>
        /// True when GetSingleServerConnection yields a server; an OlapException from the server or
        /// catalog lookup yields false instead of escaping.
        /// </summary>
        public bool IsOnlyOneServerConnectionAvailable(Guid organizationId)
        {
            try
            {
                return GetSingleServerConnection(organizationId) != null;
            }
            catch (OlapException)
            {
                return false;
            }
        }

        /// <summary>
        /// Succeeds only if the server, catalog and cube steps each produce a non-null candidate
        /// and the cube passes EnsureCanQuery.
        /// </summary>
        public bool IsOnlyOneCubeConnectionAvailable(Guid organizationId, bool requiresNativeCube)
        {
            try
            {
                return GetSingleCubeConnection(requiresNativeCube, organizationId) != null;
            }
            catch (OlapException)
            {
                return false;
            }
        }

        /// <summary>
        /// Returns null both when no single server is found and when an OlapException occurs, so
        /// callers cannot tell the two cases apart.
        /// </summary>
        public IServerConnectionInfo DefaultServerConnection(Guid organizationId)
        {
            try
            {
                return GetSingleServerConnection(organizationId);
            }
            catch (OlapException)
            {
                return null;
            }
        }

        [CanBeNull]
        private IServerConnectionInfo GetSingleServerConnection(Guid organizationId)
        {
            IServerConnectionInfo serverConnectionInfo = GetSingleServerConnectionInfo(organizationId);
            if (serverConnectionInfo == null)
            {
                return null;
            }

            // A failing catalog lookup throws out of this method, so a server whose catalogs
            // cannot be read is reported as unavailable by the public callers.
            GetSingleCatalog(serverConnectionInfo);

            return serverConnectionInfo;
        }

        /// <summary>
        /// Only OlapException is turned into null here; other exception types still propagate to
        /// the caller.
        /// </summary>
        [CanBeNull]
        public ICubeConnectionInfo DefaultCubeConnection(Guid organizationId, ICubeConnectionInfo previousConnection, bool requiresNativeCube)
        {
            try
            {
                return TryDefaultCubeConnection(previousConnection, requiresNativeCube, organizationId);
            }
            catch (OlapException)
            {
                return null;
            }
        }

        [CanBeNull]
        private ICubeConnectionInfo TryDefaultCubeConnection(ICubeConnectionInfo previousConnection, bool requiresNativeCube, Guid organizationId)
        {
            // The order matters: an existing connection is checked again first, then the new UI's
            // saved preference, then the single-cube rule. A non-null previous connection never
            // falls through to the later steps; if it no longer works, the result is null.
            if (previousConnection != null)
            {
                return GetConnectionForSingleCubeForExistingConnection(previousConnection, requiresNativeCube, organizationId);
            }

            if (_profileOptions.IsUsingNewUI())
            {
                return GetCubeConnectionInfoForNewUI(requiresNativeCube, organizationId);
            }

            return GetSingleCubeConnection(requiresNativeCube, organizationId);
        }

        [CanBeNull]
        private ICubeConnectionInfo GetCubeConnectionInfoForNewUI(bool requiresNativeCube, Guid organizationId)
        {
            // A saved preference is returned as is when its storage type should be shown, without
            // a can-query check; otherwise the first reachable cube is used.
            ICubeConnectionInfo preferredCube = _profileOptions.DefaultCubeConnectionInfo();
            if (preferredCube == null || !preferredCube.ShouldShowCubeBasedOnStorageType())
            {
                return FirstAvailableCubeConnection(requiresNativeCube, organizationId);
            }

            return preferredCube;
        }

        [CanBeNull]
        private ICubeConnectionInfo GetConnectionForSingleCubeForExistingConnection(ICubeConnectionInfo cubeConnection, bool requiresNativeCube, Guid organizationId)
        {
            // The catalog is rebuilt from the stored database name, used for both PelvazoCatalog
            // arguments, once a catalog with exactly that name is found. The previous cube name is
            // not consulted: the result is whichever single cube GetConnectionForSingleCube picks
            // in that database.
            if (cubeConnection.IsValid)
            {
                IServerConnectionInfo server = cubeConnection.ServerConnectionInfo;
                if (IsCatalogAvailable(serverConnectionInfo: server, databaseName: cubeConnection.DatabaseName))
                {
                    return GetConnectionForSingleCube(server, new PelvazoCatalog(cubeConnection.DatabaseName, cubeConnection.DatabaseName), requiresNativeCube, organizationId);
                }
            }
            return null;
        }

        /// <summary>
        /// Unlike the single-candidate helpers, this method returns a partial connection rather
        /// than null when a level is empty, filling names down to the first missing level.
        /// </summary>
        [CanBeNull]
        private ICubeConnectionInfo FirstAvailableCubeConnection(bool requiresNativeCube, Guid organizationId)
        {
            IServerConnectionInfo server = _analysisServicesConnectionProvider.All(organizationId).FirstOrDefault(s => s.ShouldShowServerBasedOnStorageType());
            // With no visible server, ServerConnectionInfo.Null is paired with empty database and
            // cube names.
            if (server == null) return new CubeConnectionInfo(ServerConnectionInfo.Null, string.Empty, string.Empty);

            IPelvazoCatalog catalog = GetCatalogs(server).FirstOrDefault();
            if (catalog == null) return new CubeConnectionInfo(server, string.Empty, string.Empty);

            ICubeItem cube = GetCubes(server, catalog.Name, requiresNativeCube, organizationId).FirstOrDefault();
            // For example, a visible server whose first catalog has no cubes yields a connection
            // with that catalog's name and caption and an empty cube name.
            if (cube == null) return new CubeConnectionInfo(server, catalog.Name, string.Empty) { DatabaseCaption = catalog.Caption };

            return cube.CreateCubeConnection(server, catalog.Name);
        }

        [CanBeNull]
        private ICubeConnectionInfo GetSingleCubeConnection(bool requiresNativeCube, Guid organizationId)
        {
            // Each step returns null as soon as a level gives no candidate; cube selection and the
            // query check happen in GetConnectionForSingleCube.
            IServerConnectionInfo serverConnectionInfo = GetSingleServerConnectionInfo(organizationId);
            if (serverConnectionInfo == null)
            {
                return null;
            }
            IPelvazoCatalog catalog = GetSingleCatalog(serverConnectionInfo);
            if (catalog == null)
            {
                return null;
            }

            return GetConnectionForSingleCube(serverConnectionInfo, catalog, requiresNativeCube: requiresNativeCube, organizationId: organizationId);
        }

        [CanBeNull]
        private ICubeConnectionInfo GetConnectionForSingleCube(IServerConnectionInfo serverConnection, IPelvazoCatalog catalog, bool requiresNativeCube, Guid organizationId)
        {
            ICubeItem cube = GetSingleCube(serverConnection, catalog.Name, requiresNativeCube, organizationId);
            if (cube == null)
            {
                return null;
            }

            ICubeConnectionInfo cubeConnectionInfo = cube.CreateCubeConnection(serverConnection, catalog.Name);
            try
            {
                // EnsureCanQuery signals refusal by throwing LocalizedException. That is mapped to
                // null, so the cube counts as unavailable rather than as an error.
                _canQueryService.EnsureCanQuery(cubeConnectionInfo);
            }
            catch (LocalizedException)
            {
                return null;
            }

            return cubeConnectionInfo;
        }

        [CanBeNull]
        private IServerConnectionInfo GetSingleServerConnectionInfo(Guid organizationId)
        {
            // Servers hidden by their storage type are dropped before SingleOrDefaultIfMore is
            // applied, so only visible servers take part in the choice.
            return _analysisServicesConnectionProvider.All(organizationId).Where(s => s.ShouldShowServerBasedOnStorageType()).SingleOrDefaultIfMore();
        }

        [CanBeNull]
        private IPelvazoCatalog GetSingleCatalog(IServerConnectionInfo serverConnectionInfo)
        {
            return GetCatalogs(serverConnectionInfo).SingleOrDefaultIfMore();
        }

        private bool IsCatalogAvailable(IServerConnectionInfo serverConnectionInfo, string databaseName)
        {
            // Matches on catalog Name, not Caption, using exact string equality.
            return GetCatalogs(serverConnectionInfo).Any(c => c.Name == databaseName);
        }

        private IEnumerable<IPelvazoCatalog> GetCatalogs(IServerConnectionInfo serverConnectionInfo)
        {
            return _amoServerDataManager.GetCatalogs(serverConnectionInfo);
        }

        [CanBeNull]
        private ICubeItem GetSingleCube(IServerConnectionInfo serverConnectionInfo, string databaseName, bool requiresNativeCube, Guid organizationId)
        {
            return GetCubes(serverConnectionInfo, databaseName, requiresNativeCube, organizationId).SingleOrDefaultIfMore();
        }

        private IEnumerable<ICubeItem> GetCubes(IServerConnectionInfo serverConnectionInfo, string databaseName, bool requiresNativeCube, Guid organizationId)
        {
            // nativeCubesOnly limits the provider to native cubes, so requiresNativeCube also
            // changes which cube counts as the single one.
            return _cubeProviderFactory.GetCubeProvider(organizationId, serverConnectionInfo, databaseName, nativeCubesOnly: requiresNativeCube).Cubes;
        }

        public bool IsCubeConnectionValid(Guid organizationId, [CanBeNull] ICubeConnectionInfo cubeConnectionInfo, bool requiresNativeCube)
        {
            // A null connection or an invalid server is rejected before any cube provider is
            // created.
            if (cubeConnectionInfo == null || !cubeConnectionInfo.ServerConnectionInfo.IsValid)
            {
                return false;
            }

            IEnumerable<ICubeItem> cubes = _cubeProviderFactory.GetCubeProvider(organizationId, cubeConnectionInfo.ServerConnectionInfo, cubeConnectionInfo.DatabaseName, nativeCubesOnly: requiresNativeCube).GetMatchingCubes(cubeConnectionInfo.CubeName);

            // CanQuery is evaluated first and short-circuits, so the matching cubes are enumerated
            // only when the connection can be queried. Unlike the default-connection methods,
            // nothing here catches OlapException.
            return _canQueryService.CanQuery(cubeConnectionInfo) && cubes.Any(c => c.MatchesConnectionCube(cubeConnectionInfo));
        }

        public string InvalidConnectionMessage(IServerConnectionInfo serverConnectionInfo)
        {
            return CreateMessageBuilder(serverConnectionInfo).InvalidConnectionMessage(serverConnectionInfo);
        }

        public string InvalidConnectionMessage(ICubeConnectionInfo cubeConnectionInfo)
        {
            // A null cube connection passes a null server to the factory through ?., and the null
            // connection itself to the builder.
            return CreateMessageBuilder(cubeConnectionInfo?.ServerConnectionInfo).InvalidConnectionMessage(cubeConnectionInfo);
        }

        private IInvalidConnectionMessageBuilder CreateMessageBuilder(IServerConnectionInfo serverConnectionInfo)
        {
            return _invalidConnectionMessageBuilderFactory.CreateBuilder(serverConnectionInfo);
        }
    }
}
