/*
 * Serves a cube connection's dimension tree to a TypeScript client as JSON, and maps cube objects
 * back to modeller resource ids. Each tree action builds a presenter from the request's connection
 * info through the factory. When the factory gives null, the action falls back to an empty array
 * or zero, so a connection without a presenter yields an empty tree rather than an error. The
 * resource-id actions and the Power BI URL lookup instead resolve the connection through
 * GetCubeConnection, which throws when the connection is missing or cannot be queried. The
 * controller holds only its injected services between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Mvc;
using Pelvazo.Attributes;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Core.Security;
using GarmeFen.Portal.Models.DimensionTree;
using Pelvazo.Query;
using Pelvazo.Query.Connections;
using Pelvazo.Query.ModelLinking;
using ICubeObjectToModellerResourceLocator = Pelvazo.Query.ModelLinking.ICubeObjectToModellerResourceLocator;
using Pelvazo.Query.UI.DimensionTree;
using Pelvazo.Utilities;
using Pelvazo.Web.Core.Mvc;
using Pelvazo.Web.Core.Model;
using static Pelvazo.Utilities.SafeUtils;

namespace GarmeFen.Portal.Controllers
{
    [TypeScriptService]
    public class DimensionTreeController: Controller
    {
        /// <summary>
        /// A new presenter is created on every call and none is kept here, so any caching lives
        /// behind the presenter; RootInfo reaches it through ClearCache.
        /// </summary>
        private readonly DimensionTreePresenterFactory presenterFactory;
        private readonly ICubeConnectionProvider cubeConnectionProvider;
        private readonly ICubeToIdFinder cubeToIdFinder;
        private readonly ICubeObjectToModellerResourceLocator cubeObjectToModellerResourceLocator;
        private readonly IUserProvider userProvider;

        public DimensionTreeController(DimensionTreePresenterFactory presenterFactory, ICubeConnectionProvider cubeConnectionProvider, ICubeToIdFinder cubeToIdFinder,ICubeObjectToModellerResourceLocator cubeObjectToModellerResourceLocator, IUserProvider userProvider)
        {
            this.presenterFactory = presenterFactory;
            this.cubeConnectionProvider = cubeConnectionProvider;
            this.cubeToIdFinder = cubeToIdFinder;
            this.cubeObjectToModellerResourceLocator = cubeObjectToModellerResourceLocator;
            this.userProvider = userProvider;
        }

        /// <summary>
        /// Gathers what the tree root needs in one response. With no presenter it returns empty
        /// node and perspective lists, a hash of 0 and IsPowerBICube false.
        /// </summary>
        public async Task<JsonNetResult<DimensionTreeRootInfo>> RootInfo(DimensionTreeRootInfoRequest request)
        {
            var presenter = Presenter(request.Connection);
            // The cache is cleared before RootNodes and Perspectives are read, so those reads
            // happen after the cache has been emptied.
            if (request.ForceRefresh)
            {
                presenter?.ClearCache();
            }

            // The property pattern is false for a null presenter, so a missing presenter counts as
            // not Power BI and the URL lookup is skipped.
            var isPowerBICube = presenter is { IsPowerBICube: true };

            // The URL is looked up only for Power BI cubes, with CancellationToken.None since this
            // action takes no token. GetCubeConnection can still throw CannotQueryCubeException
            // here even though a presenter exists.
            var pbiModelUrl = isPowerBICube ? await GetPowerBIModelUrl(request.Connection, CancellationToken.None)
                .ConfigureAwait(false) : null;

            return JsonNetResult.CreateForTypeScript(new DimensionTreeRootInfo
            {
                RootNodes = presenter?.RootNodes() ?? Array.Empty<DimensionTreeNode>(),
                Perspectives = presenter?.Perspectives() ?? Array.Empty<DimensionTreePerspective>(),
                ConnectionHash = presenter?.ConnectionHash ?? 0,
                IsPowerBICube = isPowerBICube,
                PowerBIModelUrl = pbiModelUrl
            });
        }

        /// <summary>
        /// The queryable connection is resolved first, so an unusable connection throws before the
        /// finder is called.
        /// </summary>
        private Task<string> GetPowerBIModelUrl(DimensionTreeConnectionInfo connection,
            CancellationToken cancellationToken)
        {
            return cubeToIdFinder.GetPowerBIModelUrl(GetCubeConnection(connection), cancellationToken);
        }

        /// <summary>
        /// ParentId is read from the JSON body; the result is an empty array when no presenter is
        /// built.
        /// </summary>
        public JsonNetResult<IEnumerable<DimensionTreeNode>> ChildNodes([FromJsonNetBody] DimensionTreeChildRequest request)
        {
            return JsonNetResult.CreateForTypeScript(Presenter(request.Connection)?.ChildNodes(request.ParentId) ?? Array.Empty<DimensionTreeNode>());
        }

        /// <summary>
        /// Reports 0 when no presenter is built, the same fallback RootInfo uses for
        /// ConnectionHash.
        /// </summary>
        public JsonNetResult<int> ConnectionHashCode(DimensionTreeConnectionInfo connection)
        {
            return JsonNetResult.CreateForTypeScript(Presenter(connection)?.ConnectionHash ?? 0);
        }

        /// <summary>
        /// Passes the search roots and text unchanged to the presenter, so the matching rules are
        /// the presenter's.
        /// </summary>
        public JsonNetResult<IEnumerable<DimensionTreeNode>> Search([FromJsonNetBody] DimensionTreeSearch search)
        {
            return JsonNetResult.CreateForTypeScript(Presenter(search.Connection)?.Search(search.SearchRoots, search.SearchText) ?? Array.Empty<DimensionTreeNode>());
        }

        public JsonNetResult<IEnumerable<DimensionTreeNode>> FocusNodes([FromJsonNetBody] DimensionTreeFocus focus)
        {
            // A null focus node returns an empty list before any presenter is created.
            if (focus.FocusNode == null)
            {
                return JsonNetResult.CreateForTypeScript(Enumerable.Empty<DimensionTreeNode>());
            }

            // Returns the presenter's ParentNodes for the focus node, or an empty array when there
            // is no presenter.
            return JsonNetResult.CreateForTypeScript(Presenter(focus.Connection)?.ParentNodes(focus.FocusNode) ?? Array.Empty<DimensionTreeNode>());
        }

        public JsonNetResult<DimensionTreeNode[]> FindNode([FromJsonNetBody] DimensionTreeFindNodeRequest request)
        {
            var presenter = Presenter(request.Connection);
            // Maps the node type and string identifier to a specifier. Calculated members and
            // named sets need a Guid: an identifier such as "abc" fails TryParse and becomes
            // Guid.Empty instead of an error. Unknown, and any other defined NodeType not listed,
            // map to null and so give an empty array. Only a value outside the enum, such as an
            // undefined integer cast to NodeType, throws ArgumentOutOfRangeException.
            DimensionTreeNodeSpecifier dimensionTreeNodeSpecifier =
                request.NodeType switch
                {
                    NodeType.Cube => new CubeNodeSpecifier(),
                    NodeType.Dimension => new DimensionNodeSpecifier(request.Identifier),
                    NodeType.Hierarchy => new HierarchyNodeSpecifier(request.Identifier),
                    NodeType.Level => new LevelNodeSpecifier(request.Identifier, 0),
                    NodeType.Member => new MemberNodeSpecifier(request.Identifier),
                    NodeType.Measure => new MeasureNodeSpecifier(request.Identifier),
                    NodeType.PelvazoCalculatedMember => new PelvazoCalculatedMemberNodeSpecifier(Guid.TryParse(request.Identifier, out var id1) ? id1 : Guid.Empty),
                    NodeType.PelvazoNamedSet => new PelvazoNamedSetNodeSpecifier(Guid.TryParse(request.Identifier, out var id2) ? id2 : Guid.Empty),
                    NodeType.MeasureGroup => new MeasureGroupNodeSpecifier(request.Identifier),
                    NodeType.DimensionAttribute => new DimensionAttributeNodeSpecifier(request.Identifier),
                    NodeType.Unknown => null,
                    _ when Enum.IsDefined(typeof(NodeType), request.NodeType) => null,
                    _ => throw new ArgumentOutOfRangeException(nameof(request.NodeType), $"Unexpected node type: {request.NodeType}")
                };
            // A missing presenter or a null specifier both give an empty array. ToArray
            // materialises the result so the response carries an array to match the declared
            // return type.
            return JsonNetResult.CreateForTypeScript((presenter != null && dimensionTreeNodeSpecifier != null ? presenter.ParentNodes(dimensionTreeNodeSpecifier) : Array.Empty<DimensionTreeNode>()).ToArray());
        }

        /// <summary>
        /// Gets the modeller resource id for the given dimension tree connection info.
        /// This ID locates the model from which the discovery tree is drawn (if any)
        /// and thus is needed for model based ad-hoc queries.
        /// </summary>
        public JsonNetResult<Guid?> GetModelResourceId(DimensionTreeConnectionInfo connectionInfo)
        {
            // Resolves the connection, which throws CannotQueryCubeException if unusable, then
            // finds the model id. It passes that id to SafeStruct with a lambda that looks up the
            // model's modeller resource as the current user.
            return JsonNetResult.CreateForTypeScript(Pelvazo.Utilities.SafeUtils.SafeStruct(cubeToIdFinder.GetModelId(GetCubeConnection(connectionInfo)),modelId=> cubeObjectToModellerResourceLocator.GetModelResourceForModel(modelId, userProvider.User)));
        }

        /// <summary>
        /// Gets the modeller resource id for the pipeline containing the given measure group identifier.
        /// This ID locates the model from which the discovery tree is drawn (if any)
        /// and thus is needed for model based ad-hoc queries.
        /// </summary>
        public JsonNetResult<Guid?> GetPipelineResourceIdForMeasureGroup(GetPipelineResourceIdForMeasureGroupRequest request)
        {
            // Follows the same pattern keyed by measure group unique name: the finder's result
            // carries a modelId and a cubeId, and both go to the locator along with the current
            // user.
            return JsonNetResult.CreateForTypeScript(SafeStruct(cubeToIdFinder.GetMeasureGroupId(GetCubeConnection(request.DimensionTreeConnectionInfo), request.MeasureGroupUniqueName),mg => cubeObjectToModellerResourceLocator.GetPipelineResourceIdForMeasureGroupCubeIdentifier(mg.modelId, mg.cubeId, userProvider.User)));
        }

        /// <summary>
        /// Gets the modeller resource id for the pipeline containing the given dimension identifier.
        /// This ID locates the model from which the discovery tree is drawn (if any)
        /// and thus is needed for model based ad-hoc queries.
        /// </summary>
        public JsonNetResult<Guid?> GetPipelineResourceIdForDimension(GetPipelineResourceIdForDimensionRequest request)
        {
            // Mirrors the measure group lookup, with a dimension unique name in place of the
            // measure group.
            return JsonNetResult.CreateForTypeScript(SafeStruct(cubeToIdFinder.GetDimensionId(GetCubeConnection(request.DimensionTreeConnectionInfo), request.DimensionUniqueName),dim => cubeObjectToModellerResourceLocator.GetPipelineResourceIdForDimensionCubeIdentifier(dim.modelId, dim.cubeId, userProvider.User)));
        }

        /// <summary>
        /// Shared by the resource-id actions and the Power BI lookup. A null connection and one
        /// whose CanQuery is false both surface as CannotQueryCubeException, so callers cannot tell
        /// the two apart.
        /// </summary>
        private ICubeConnectionInfo GetCubeConnection(DimensionTreeConnectionInfo connectionInfo)
        {
            var connection = cubeConnectionProvider.Connection(connectionInfo);
            if (connection == null || !connection.CanQuery())
            {
                throw new CannotQueryCubeException();
            }

            return connection;
        }

        /// <summary>
        /// Every tree action goes through here; a null from the factory is the case the callers' ??
        /// fallbacks handle.
        /// </summary>
        private DimensionTreePresenter Presenter(DimensionTreeConnectionInfo connection)
        {
            return presenterFactory.Create(connection);
        }
    }

    /// <summary>
    /// Request for RootInfo; setting ForceRefresh to true clears the presenter cache before the
    /// root is read.
    /// </summary>
    [UsedInTypeScript]
    public class DimensionTreeRootInfoRequest
    {
        public required DimensionTreeConnectionInfo Connection { get; set; }
        public required bool ForceRefresh { get; set; }
    }

    [UsedInTypeScript]
    public class DimensionTreeRootInfo
    {
        public required IEnumerable<DimensionTreeNode> RootNodes { get; set; }
        public required IEnumerable<DimensionTreePerspective> Perspectives { get; set; }
        public required int ConnectionHash { get; set; }
    
        public required bool IsPowerBICube { get; set; }
        /// <summary>
        /// Null whenever IsPowerBICube is false, since RootInfo looks the URL up only for Power BI
        /// cubes.
        /// </summary>
        public required string PowerBIModelUrl { get; set; }
    }

    [UsedInTypeScript]
    public class DimensionTreeChildRequest
    {
        public required DimensionTreeConnectionInfo Connection { get; set; }
        /// <summary>
        /// The node whose children ChildNodes returns.
        /// </summary>
        public required IDimensionTreeNodeSpecifier ParentId { get; set; }
    }

    [UsedInTypeScript]
    public class DimensionTreeSearch
    {
        public required DimensionTreeConnectionInfo Connection { get; set; }
        public required IEnumerable<IDimensionTreeNodeSpecifier> SearchRoots { get; set; }
        public required string SearchText { get; set; }
    }
    [UsedInTypeScript]
    public class DimensionTreeFocus
    {
        public required DimensionTreeConnectionInfo Connection { get; set; }
        /// <summary>
        /// Marking it required only forces the property to be set; a null value still reaches
        /// FocusNodes and yields an empty list.
        /// </summary>
        public required DimensionTreeNodeSpecifier FocusNode { get; set; }
    }

    [UsedInTypeScript]
    public record GetPipelineResourceIdForMeasureGroupRequest
    {
        public required DimensionTreeConnectionInfo DimensionTreeConnectionInfo { get; set; }
        /// <summary>
        /// Unique name handed to the finder's GetMeasureGroupId.
        /// </summary>
        public required string MeasureGroupUniqueName { get; set; }
    }

    [UsedInTypeScript]
    public record GetPipelineResourceIdForDimensionRequest
    {
        public required DimensionTreeConnectionInfo DimensionTreeConnectionInfo { get; set; }
        public required string DimensionUniqueName { get; set; }
    }
}
