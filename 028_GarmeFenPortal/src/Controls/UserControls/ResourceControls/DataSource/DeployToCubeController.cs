/*
 * Builds a tree of OLAP calculations (calculated members and named sets) that depend on one data
 * source, and deploys chosen calculations to a cube. RetrieveDependentCalculations stores the
 * target database, cube and filters in properties, then walks dependent resources depth-first. At
 * each level GetValidCalculations applies those filters, and IsFilteredDeployable fills an error
 * cache that the tree nodes then read. DeployCalculations works independently, loading the given
 * resources and handing the deployable ones to a DeployToCube built from the data source's server
 * connection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Core.Security;
using GarmeFen.Resources.DataSources;
using GarmeFen.Resources.Query.Deployment;
using Pelvazo.Collections;
using Pelvazo.Olap;
using Pelvazo.Olap.Adomd;
using Pelvazo.Query;
using Pelvazo.Query.Connections;
using Pelvazo.Query.QueryParts;
using Pelvazo.Text;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.DataSource
{
    public class DeployToCubeController
    {
        /// <summary>
        /// Source of node ids. It is reset to zero per retrieval and incremented as each node is
        /// added, so ids run 0, 1, 2 in depth-first order.
        /// </summary>
        private int NextNodeId { get; set; }

        /// <summary>
        /// These three are set by RetrieveDependentCalculations and read by the filtering methods,
        /// so those methods rely on that call having run first.
        /// </summary>
        private string DatabaseName { get; set; }

        private string CubeName { get; set; }

        private FilterStates Filters { get; set; }

        private readonly OlapDataSource _dataSource;
        /// <summary>
        /// Validation errors per calculation, filled lazily by IsFilteredDeployable and never
        /// cleared, so entries persist across calls on the same controller.
        /// </summary>
        private readonly IDictionary<IDeployableToCube, IReadOnlyList<string>> _errorCache;
        private IConnectionFactory _connectionFactory;
        private IDeployToCubeValidator _validator;
        private IResourceTypeInfoManager _resourceTypeInfoManager;
        private IInsecureResourceService _insecureResourceService;
        private IResourceOrganizationResolver _resourceOrganizationResolver;

        public DeployToCubeController(Guid dataSourceId, IConnectionFactory connectionFactory, IDeployToCubeValidator validator, IResourceTypeInfoManager resourceTypeInfoManager, IInsecureResourceService insecureResourceService, IResourceOrganizationResolver resourceOrganizationResolver)
        {
            _connectionFactory = connectionFactory;
            _validator = validator;
            _resourceTypeInfoManager = resourceTypeInfoManager;
            _insecureResourceService = insecureResourceService;
            _resourceOrganizationResolver = resourceOrganizationResolver;
            // The cast throws if the resource read for the current user is not an OlapDataSource.
            _dataSource = (OlapDataSource)SecureResourceService.Static.GetResourceForRead(dataSourceId, User.CurrentUser);
            _errorCache = new Dictionary<IDeployableToCube, IReadOnlyList<string>>();
        }

        public DeployResponse DeployCalculations(IEnumerable<Guid> resourceIds, string databaseName, string cubeName)
        {
            DeployToCube deployer = new DeployToCube(new CubeConnectionInfo(_dataSource.CreateServerConnectionInfo(), databaseName, cubeName), _validator, _connectionFactory);
            // Resources that don't implement IDeployableToCube are dropped silently by OfType.
            IEnumerable<IDeployableToCube> calculations = resourceIds.Select((Guid resourceId) =>
            {
                return SecureResourceService.Static.GetResourceForRead(resourceId, User.CurrentUser);
            }).OfType<IDeployableToCube>();

            DeployResult results = deployer.Deploy(calculations);

            return DeployResponse.FromResult(results);
        }

        public IEnumerable<ClientDeployableCalculationTreeNode> RetrieveDependentCalculations(string databaseName, string cubeName, FilterStates filters)
        {
            // Numbering restarts for every call, so node ids are unique only within one result.
            NextNodeId = 0;
            DatabaseName = databaseName;
            CubeName = cubeName;
            Filters = filters;
            List<ClientDeployableCalculationTreeNode> treeNodes = new List<ClientDeployableCalculationTreeNode>();

            Organization organization = _resourceOrganizationResolver.Organization(_dataSource.Properties);
            // A data source with no resolved organization yields an empty tree rather than an
            // error.
            IEnumerable<Resource> dependentResources = organization is null ? Array.Empty<Resource>() : _insecureResourceService.GetDependentResourcesDerivingFromType(organization.TypedId, _dataSource.Id, false, typeof(IDeployableToCube));
            foreach (IDeployableToCube dependentCalculation in GetValidCalculations(dependentResources))
            {
                string nodeId = ToStringExtensions.ToPlainString(NextNodeId++);
                // Top-level nodes have a null parent id. The cache lookup can't miss, since every
                // calculation returned by GetValidCalculations has passed IsFilteredDeployable.
                treeNodes.Add(ClientDeployableCalculationTreeNode.BuildTreeNode(dependentCalculation, nodeId, null, _errorCache[dependentCalculation]));

                if (dependentCalculation.DefaultDeployAction == DeployAction.Deploy)
                {
                    // Only top-level calculations deployed by default get their dependents
                    // expanded, while deeper levels recurse unconditionally. Example: top-level A
                    // gets id 0, its child B gets 1, and the next top-level item gets 2.
                    treeNodes.AddRange(RetrieveDependentCalculationsRecursive((Resource)dependentCalculation, nodeId));
                }
            }
            return treeNodes;
        }

        private IEnumerable<ClientDeployableCalculationTreeNode> RetrieveDependentCalculationsRecursive(Resource parent, string parentNodeId)
        {
            var treeNodes = new List<ClientDeployableCalculationTreeNode>();

            // Follows persisted references that still exist and whose type name resolves to a
            // deployable type, refreshing each one from persistence before reading it.
            foreach (IDeployableToCube dependentCalculation in GetValidCalculations(parent.GetPersistedReferences(false).Where(r => r.ResourceExists && IsDeployableToCube(this._resourceTypeInfoManager.GetType(r.ResourceTypeName))).Select(GetRefreshedResourceForRead)))
            {
                string nodeId = ToStringExtensions.ToPlainString(NextNodeId++);
                treeNodes.Add(ClientDeployableCalculationTreeNode.BuildTreeNode(dependentCalculation, nodeId, parentNodeId, _errorCache[dependentCalculation]));
                treeNodes.AddRange(RetrieveDependentCalculationsRecursive((Resource)dependentCalculation, nodeId));
            }
            return treeNodes;
        }

        private static bool IsDeployableToCube(Type resourceType)
        {
            // An unresolved type name gives null here, which counts as not deployable.
            return resourceType != null && typeof(IDeployableToCube).IsAssignableFrom(resourceType);
        }

        private static Resource GetRefreshedResourceForRead(IResourceReference reference)
        {
            reference.RefreshFromPersistence();
            return reference.ResourceForRead;
        }

        /// <summary>
        /// Order matters: IsFilteredDeployable runs before the database and cube check, so
        /// calculations bound to other cubes still get error cache entries.
        /// </summary>
        private IEnumerable<IDeployableToCube> GetValidCalculations(IEnumerable<Resource> resources)
        {
            return resources.OfType<IDeployableToCube>()
                .Where(IsFilteredType)
                .Where(r => SecurityService.CanUse(((Resource)r).Properties, User.CurrentUser))
                .Where(IsFilteredDeployable)
                .Where(c => c.Connection != null && c.Connection.DatabaseName == DatabaseName && c.Connection.CubeName == CubeName);
        }

        private bool IsFilteredType(IDeployableToCube calc)
        {
            // Because && binds tighter than ||, each type is gated by its own flag, and deployable
            // types other than these two are never shown.
            return calc is PelvazoCalculatedMember && Filters.HasFlag(FilterStates.CalculatedMembers) || calc is PelvazoNamedSet && Filters.HasFlag(FilterStates.NamedSets);
        }

        private bool IsFilteredDeployable(IDeployableToCube calc)
        {
            // Errors are computed once per calculation. Any error puts it under the InError filter
            // regardless of its default deploy action.
            if (_errorCache.GetOrCreateNew(calc, () => _validator.GetNonDeployableErrors((OlapResource)calc)).Any())
            {
                return Filters.HasFlag(FilterStates.InError);
            }

            // Deploy actions other than Deploy and DoNotDeploy are always excluded.
            return calc.DefaultDeployAction switch
            {
                DeployAction.Deploy => Filters.HasFlag(FilterStates.Deploy),
                DeployAction.DoNotDeploy => Filters.HasFlag(FilterStates.DoNotDeploy),
                _ => false,
            };
        }
    }
}
