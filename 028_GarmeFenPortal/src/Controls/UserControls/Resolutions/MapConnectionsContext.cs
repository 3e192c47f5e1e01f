/*
 * Exposes the current cube and model-server mappings to a client and applies the remaps the client
 * sends back. Mappings combines two parts: model-server mappings, each given a portal URL for its
 * resource id, and client cube mappings built from the provider's cube mapping set. MapConnections
 * runs MapConnection once per requested mapping. Each call resolves the chosen server connection,
 * remaps the cube mapping set, then notifies and saves every affected resource. Per-mapping counts
 * and distinct error messages are folded into one result. A LocalizedException is logged at
 * information level and returned as an error result instead of being thrown.
 */
using System;
using Serilog;
using System.Collections.Generic;
using System.Linq;
using Serilog.Events;
using GarmeFen.Core.Caching;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Portal.Controls.UserControls.ResourceControls.Imports;
using GarmeFen.Portal.Models.DimensionTree;
using GarmeFen.Resources.DataSources;
using GarmeFen.Resources.ImportExport;
using Pelvazo.Collections;
using Pelvazo.Collections.Threading;
using GarmeFen.Core.Localization;
using Pelvazo.Exceptions;
using Pelvazo.Text;
using Pelvazo.Web.Core.Api;

namespace GarmeFen.Portal.Controls.UserControls.Resolutions
{
    public class MapConnectionsContext
    {
        private readonly ICubeMappingProvider _cubeMappingProvider;
        private readonly IResourceRepository _resourceRepository;
        private readonly IAllAnalysisServicesConnectionProvider _connectionProvider;
        private readonly IResourceUrlResolver _resourceUrlResolver;
        private readonly ILogger _logger;

        public MapConnectionsContext(
            ICubeMappingProvider cubeMappingProvider,
            IResourceRepository resourceRepository, 
            IAllAnalysisServicesConnectionProvider connectionProvider,
            IResourceUrlResolver resourceUrlResolver,
            ILogger logger)
        {
            _cubeMappingProvider = cubeMappingProvider;
            _resourceRepository = resourceRepository;
            _connectionProvider = connectionProvider;
            _resourceUrlResolver = resourceUrlResolver;
            _logger = logger;
        }

        /// <summary>
        /// ServerMappings is a deferred Select, so each ResourceUrl is resolved when the result is
        /// enumerated, not when this method returns.
        /// </summary>
        public ClientConnectionMappings Mappings()
        {
            return new ClientConnectionMappings
            {
                ModelServerMappings = ServerMappings(),
                CubeMappings = BuildClientConnectionMappings()
            };
        }

        private IEnumerable<ModelServerMapping> ServerMappings()
        {
            return _cubeMappingProvider.ModelServerMappings.Select(mapping => new ModelServerMapping
            {
                ResourceName = mapping.ResourceName,
                ResourceId = mapping.ResourceId,
                ResourceUrl = _resourceUrlResolver.Portal(mapping.ResourceId),
                ModelServerResourceId = mapping.ModelServerResourceId,
                OriginalModelServerName = mapping.OriginalModelServerName
            });
        }

        /// <summary>
        /// Converts the imported cube mappings of the provider's current mapping set into
        /// client-facing mappings.
        /// </summary>
        public IEnumerable<ClientConnectionMapping> BuildClientConnectionMappings()
        {
            return ClientConnectionMappingFactory.CreateFromImportedConnections(_cubeMappingProvider.CubeMappingSet.CubeMappings);
        }

        public RemapMultipleConnectionsResult MapConnections(IEnumerable<ClientConnectionMapping> mappings)
        {
            // ToList applies every mapping exactly once before the sum and the error join read the
            // results. Without it, each of those two enumerations would run MapConnection again.
            var results = mappings.Select(MapConnection).ToList();
            return new RemapMultipleConnectionsResult
            {
                ResourcesAffected = ImportText.Message_ResourcesUpdated.FormatLocal(results.Sum(r => r.ResourcesAffected)),
                ErrorMessage = results.Select(r => r.ErrorMessage).NotNullOrEmpty().Distinct().Join(Environment.NewLine)
            };
        }

        /// <summary>
        /// Reports exactly one resource affected on success and zero on failure. Only
        /// LocalizedException is caught, so any other exception reaches the caller.
        /// </summary>
        public RemapConnectionResult MapServer(Guid resourceId, Guid modelServerId)
        {
            try
            {
                _cubeMappingProvider.MapModelServer(resourceId, modelServerId, _resourceRepository);
                return new RemapConnectionResult
                {
                    ResourcesAffected = 1
                };
            }
            catch (LocalizedException e)
            {
                _logger.Information(e, "Error mapping resource {ResourceId} to model server {ModelServerId}", resourceId, modelServerId);
                return new RemapConnectionResult
                {
                    ErrorMessage = e.Message,
                    ResourcesAffected = 0
                };
            }
        }

        public RemapConnectionResult MapConnection(ClientConnectionMapping newConnectionDetails)
        {
            try
            {
                var connectionId = newConnectionDetails.DataSourceId.Value;
                var newConnectionInfo = _connectionProvider.GetServerConnectionInfo(connectionId);
                var cubeMappingResults = _cubeMappingProvider.CubeMappingSet.Map(newConnectionDetails.MappingIds, newConnectionInfo,
                    newConnectionDetails.DataSourceName, newConnectionDetails.DatabaseItem.Name, newConnectionDetails.CubeId);
                // Saving runs after Map has already been called. If saving fails,
                // UpdateAllResourcesAndConnections rethrows as LocalizedException, so the catch
                // below still returns a Failure result.
                UpdateAllResourcesAndConnections(cubeMappingResults);

                return Success(cubeMappingResults, newConnectionDetails);
            }
            catch (LocalizedException e)
            {
                // Logs captions for display, and the cube falls back to CubeId when CubeCaption is
                // null.
                _logger.Information(e, "Error mapping resources to {DataSourceName}/{Database}/{Cube}",
                    newConnectionDetails.DataSourceName, newConnectionDetails.DatabaseItem.Caption,
                    newConnectionDetails.CubeCaption ?? newConnectionDetails.CubeId);
                return Failure(e.Message, newConnectionDetails);
            }
        }

        /// <summary>
        /// Copies the client details together with the first result's mapping, so
        /// cubeMappingResults must be non-empty or First throws. ResourcesAffected sums over all
        /// results: results touching 2 and 4 resources give 6.
        /// </summary>
        private static RemapConnectionResult Success(IReadOnlyList<CubeMappingResult> cubeMappingResults, ClientConnectionMapping newConnectionDetails)
        {
            return new RemapConnectionResult
            {
                Mapping = ClientConnectionMappingFactory.Copy(
                    newConnectionDetails,
                    cubeMappingResults.First().Mapping),
                ResourcesAffected = cubeMappingResults.Sum(r => r.AffectedResources.Count())
            };
        }

        /// <summary>
        /// Keeps only the non-client properties of the requested mapping and reports zero affected
        /// resources.
        /// </summary>
        private static RemapConnectionResult Failure(string error, ClientConnectionMapping newConnectionDetails)
            => new RemapConnectionResult
            {
                ErrorMessage = error,
                Mapping = ClientConnectionMappingFactory.CopyNonClientProperties(newConnectionDetails),
                ResourcesAffected = 0
            };

        /// <summary>
        /// For each result it logs, notifies that the previously mapped connection changed, then
        /// saves every affected resource's write copy as an amendment. The saves run in parallel
        /// inside the current web context. Any exception, including one raised inside the parallel
        /// saves, is logged and wrapped in a LocalizedException so MapConnection reports it as a
        /// Failure.
        /// </summary>
        private void UpdateAllResourcesAndConnections(IEnumerable<CubeMappingResult> results)
        {
            try
            {
                foreach (var result in results)
                {
                    LogResourcesInfo(result.Mapping.MappedConnection, result.AffectedResources);
                    _cubeMappingProvider.NotifyConnectionChanged(result.PreviousMappedConnectionKey);
                    result.AffectedResources.AsParallelInContext(WebContext.Current)
                        .Select(rr => rr.ResourceForWrite)
                        .ForAll(r => _resourceRepository.SaveOrCreate(r, ResourceRevision.Amend));
                }
            }
            catch (Exception e)
            {
                _logger.Error(e, "An error occurred while updating resources cube connection");
                throw new LocalizedException("Failed to update resources cube connections",
                    UserControlText.Message_ErrorUpdatingCubeConnection, e);
            }
        }

        private void LogResourcesInfo(ICubeConnectionInfo connectionInfo, IReadOnlyList<IResourceReference> resources)
        {
            // Nothing is logged when a result affects no resources.
            if (resources.Any())
            {
                // Attaches the resources as a structured Resources property, destructured into id
                // and default-culture name pairs.
                _logger
                    .ForContext("Resources",
                        resources.Select(r => new ResourceInfo(r.Id, r.Name.DefaultCultureValue)),
                        destructureObjects: true)
                    .Information("Mapping resource cube connections to {DataSourceName}/{Database}/{Cube}",
                        connectionInfo.Server,
                        connectionInfo.DatabaseName, connectionInfo.CubeName);
            }
        }

        /// <summary>
        /// Projection logged in place of the full resource reference, carrying only its id and
        /// default-culture name.
        /// </summary>
        private record ResourceInfo(Guid Id, String Name);
    }
}
