/*
 * Exposes the slicers and connections held in a SimpleSlicerControllerState as client and view
 * models, and applies client edits back to them. Each slice group is paired with the connection
 * whose key matches its ConnectionKey, and groups whose connection cannot query are left out. The
 * two read properties refresh the slicers' available slice groups before building. Edit, expand,
 * search and populate calls find the slicer by resource id, the group by connection and
 * dimensionality, and the connection by key. Search and population run inside a diagnostic query
 * evaluator bound to the slicer.
 */
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Attributes;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Portal.Controllers;
using GarmeFen.Portal.Controls.SimpleSlicers;
using GarmeFen.Portal.Models;
using GarmeFen.Resources.Query;
using GarmeFen.Resources.Slicers;
using Pelvazo.Collections;
using Pelvazo.Collections.Trees;
using Pelvazo.Olap.Query;
using Pelvazo.Query;
using Pelvazo.Query.Connections;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.QueryParts;
using Pelvazo.XpressionGrid;
using ResourceSlicer = GarmeFen.Resources.Slicers.Slicer;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.Slicers
{
    public class SlicerPresenter
    {
        /// <summary>
        /// Sole source of slicers and connections; every method re-reads connections from it
        /// instead of caching them.
        /// </summary>
        readonly SimpleSlicerControllerState state;

        public SlicerPresenter([NotNull] SimpleSlicerControllerState viewState)
        {
            state = viewState;
        }

        public IList<ClientSliceGroup> ClientSliceGroups
        {
            get
            {
                // Materialized once so the refresh and the build steps see the same connection
                // list.
                var connections = state.GetConnections().ToList();
                // With an empty list, All is true, so slicers are still refreshed, unlike
                // SliceGroupViewModels, which returns early.
                UpdateAvailableSliceGroups(connections);
                // A null afterGroup disables the SkipWhile in BuildClientSliceGroups, so groups
                // from every slicer are included.
                return BuildClientSliceGroups(null, connections);
            }
        }

        public IList<SliceGroupViewModel> SliceGroupViewModels
        {
            get
            {
                var connections = state.GetConnections().ToList();

                // With no connections this returns an empty list without refreshing or touching
                // any slicer.
                if(connections.Any())
                {
                    UpdateAvailableSliceGroups(connections);
                    return BuildSliceGroupViewModels(connections);
                }

                return new List<SliceGroupViewModel>();
            }
        }

        List<SliceGroupViewModel> BuildSliceGroupViewModels(IReadOnlyList<ICubeConnectionInfo> connections)
        {
            // Null slicers are dropped, and groups are flattened in slicer order. First throws if
            // no connection's key equals a group's ConnectionKey.
            return state.Slicers.NotNull()
                .SelectMany(s => s.SliceGroups
                    .Select(g => new { Slicer = s, Group = g, Connection = connections.First(info => g.ConnectionKey.Equals(info.Key())) }))
                .Where(g => g.Connection.CanQuery())
                .Select(sliceGroup =>
                {
                    var availableSetQuery = sliceGroup.Slicer.GetAvailableSetQuery(sliceGroup.Connection.Key());
                    return SliceGroupViewModel.CreateSliceGroupViewModel(sliceGroup.Group, sliceGroup.Slicer, availableSetQuery, sliceGroup.Connection);
                })
                .ToList();
        }

        void UpdateAvailableSliceGroups(List<ICubeConnectionInfo> connections)
        {
            // One null or non-queryable connection skips the refresh for every slicer; null
            // slicers are skipped one by one.
            if (AllConnectionsAreValid(connections))
            {
                foreach (ResourceSlicer slicer in state.Slicers)
                    slicer?.UpdateAvailableSliceGroups(connections);
            }
        }

        static bool AllConnectionsAreValid(IEnumerable<ICubeConnectionInfo> connections)
        {
            return connections.All(c => c != null && c.CanQuery());
        }

        /// <summary>
        /// When afterGroup is set, flattened groups before it are skipped and it is kept with all
        /// that follow, across slicers. If it never appears, the result is empty.
        /// </summary>
        List<ClientSliceGroup> BuildClientSliceGroups(SliceGroup afterGroup, IReadOnlyList<ICubeConnectionInfo> connections)
        {
            return state.Slicers.NotNull()
                .SelectMany(s => s.SliceGroups
                    .Select(g => new { Slicer = s, Group = g, Connection = connections.First(info => g.ConnectionKey.Equals(info.Key())) }))
                .SkipWhile(g => afterGroup != null && g.Group != afterGroup)
                .Where(g => g.Connection.CanQuery())
                .Select(sliceGroup =>
                {
                    var availableSetQuery = sliceGroup.Slicer.GetAvailableSetQuery(sliceGroup.Connection.Key());
                    return ClientSliceGroup.CreateClientSliceGroup(sliceGroup.Group, sliceGroup.Slicer, availableSetQuery, sliceGroup.Connection);
                })
                .ToList();
        }

        /// <summary>
        /// Applies the client's selections to the server group, marks later sets modified, then
        /// returns the edited group and its later same-connection groups for the client to redraw.
        /// </summary>
        public IReadOnlyCollection<ClientSliceGroup> UpdateSliceGroup(ClientSliceGroup clientSliceGroup)
        {
            var slicer = GetSlicer(clientSliceGroup);
            var sliceGroup = GetSliceGroup(slicer, clientSliceGroup);
            var connectionInfo = GetConnection(clientSliceGroup);
            var availableSetQuery = slicer.GetAvailableSetQuery(connectionInfo.Key());
            var cubeDef = CubeDefinitionFactory.GetCubeDef(connectionInfo);
            clientSliceGroup.UpdateGroupSelections(sliceGroup, cubeDef, availableSetQuery);
            // The key is rebuilt from the client key's database and cube names. The first
            // SkipWhile drops sets before the first set with the client's dimensionality, and the
            // second drops that matching run. For dimensionalities A, B, B, C and client B, only C
            // remains.
            var sets = slicer.AvailableSetQueries[new ConnectionKey { DatabaseName = clientSliceGroup.ConnectionKey.DatabaseName, CubeName = clientSliceGroup.ConnectionKey.CubeName }].Layers.Sets
                .SkipWhile(s => !CollectionEqualityHelper.AreEqual(s.Dimensionality, clientSliceGroup.Dimensionality))
                .SkipWhile(s => CollectionEqualityHelper.AreEqual(s.Dimensionality, clientSliceGroup.Dimensionality));
            // Sub-cube filter sets are never flagged; every other later set is marked modified.
            sets.Where(s => !s.IsSubCubeFilter())
                .ForEach(s => s.SetModified(true));

            return DependantClientSliceGroups(slicer, sliceGroup, availableSetQuery, connectionInfo);
        }

        /// <summary>
        /// First throws if no slicer has the request's id; the connection is matched on database
        /// and cube name only.
        /// </summary>
        public SliceGroup UpdateSliceGroupType(SliceGroupChangeRequest sliceGroupChangeRequest)
        {
            return state.Slicers.NotNull()
                .First(s => s.Id == sliceGroupChangeRequest.SlicerResourceId)
                .ChangeSliceGroupType(GetSliceGroupViewModelConnection(sliceGroupChangeRequest.ConnectionKey),
                    sliceGroupChangeRequest.Dimensionality.ToList(), sliceGroupChangeRequest.NewSliceGroupType);
        }

        public SliceGroup UpdateLabelAndDescription(SliceGroupChangeRequest sliceGroupChangeRequest)
        {
            return state.Slicers.NotNull()
                .First(s => s.Id == sliceGroupChangeRequest.SlicerResourceId)
                .UpdateSliceGroupLabelAndDescription(GetSliceGroupViewModelConnection(sliceGroupChangeRequest.ConnectionKey), sliceGroupChangeRequest.Dimensionality,
                    sliceGroupChangeRequest.Label, sliceGroupChangeRequest.Description);
        }

        /// <summary>
        /// The result starts with the updated group, then the groups after it in the slicer's list
        /// that share its connection key. Groups after it on other connections are omitted. All of
        /// them are built with the same available set query and connection.
        /// </summary>
        static IReadOnlyCollection<ClientSliceGroup> DependantClientSliceGroups(ResourceSlicer slicer, SliceGroup updatedSliceGroup,
            SlicerQuery availableSetQuery, ICubeConnectionInfo connection)
        {
            var restOfGroups = slicer.SliceGroups
                .After(updatedSliceGroup)
                .Where(g => g.ConnectionKey.Equals(updatedSliceGroup.ConnectionKey));
            return new[] { updatedSliceGroup }.Concat(restOfGroups)
                .Select(g => ClientSliceGroup.CreateClientSliceGroup(g, slicer, availableSetQuery, connection))
                .ToList();
        }

        public SliceTreeNodeChildrenResult ExpandTuple(TreeClientSliceGroup clientSliceGroup, MemberChain parentChain)
        {
            ResourceSlicer slicer = GetSlicer(clientSliceGroup);
            // The cast throws if the matched group is not a TreeSliceGroup.
            var sliceGroup = (TreeSliceGroup) GetSliceGroup(slicer, clientSliceGroup);
            ICubeConnectionInfo connection = GetConnection(clientSliceGroup);
            NTreeNode<PartialTupleTreeNodeInfo> newNode = sliceGroup.ExpandTuple(slicer, parentChain, connection);

            // Only the subtree returned for the expanded node is converted, rooted at parentChain.
            return new SliceTreeNodeChildrenResult(TreeClientSliceGroup.TreeBuilder().BuildTree(newNode, parentChain));
        }

        public ClientSliceGroup Search(ClientSliceGroupIdentifier sliceGroupIdentifier, string searchText)
        {
            ResourceSlicer slicer = state.Slicers.NotNull().First(s => s.Id == sliceGroupIdentifier.SlicerResourceId);
            // Matches with the identifier key's Equals, not the name-only AreEqual used by
            // GetConnection.
            ICubeConnectionInfo connection = state.GetConnections().First(info => sliceGroupIdentifier.ConnectionKey.Equals(info.Key()));
            SlicerQuery availableSetQuery = slicer.GetAvailableSetQuery(connection.Key());
            SliceGroup initialSliceGroup = slicer.SliceGroups.GetSliceGroup(CubeDefinitionFactory.GetCubeDef(connection), sliceGroupIdentifier.Dimensionality);
            // The search result supplies the members, while initialSliceGroup below only shapes
            // the client group that receives them.
            var sliceGroup = new SlicerDiagnosticQueryEvaluator(new DiagnosticQueryEvaluator(), slicer)
                .Evaluate(connection, () => slicer.Search(connection, initialSliceGroup, searchText));

            var clientSliceGroup = ClientSliceGroup.CreateClientSliceGroup(initialSliceGroup, slicer, availableSetQuery, connection);
            clientSliceGroup.Populate(sliceGroup, availableSetQuery, CubeDefinitionFactory.GetCubeDef(connection));
            return clientSliceGroup;
        }

        ICubeConnectionInfo GetSliceGroupViewModelConnection(ClientConnectionKey connectionKey)
        {
            return state.GetConnections().First(info => AreEqual(info.Key(), connectionKey));
        }

        ICubeConnectionInfo GetConnection(ClientSliceGroup clientSliceGroup)
        {
            return state.GetConnections().First(info => AreEqual(info.Key(), clientSliceGroup.ConnectionKey));
        }

        ResourceSlicer GetSlicer(ClientSliceGroup clientSliceGroup)
        {
            return state.Slicers.NotNull().First(s => s.Id == clientSliceGroup.SlicerResourceId);
        }

        /// <summary>
        /// Narrows to groups on the client's connection, then Single requires exactly one with
        /// matching dimensionality unique names. Zero or several matches throw.
        /// </summary>
        static SliceGroup GetSliceGroup(ResourceSlicer slicer, ClientSliceGroup clientSliceGroup)
        {
            return slicer.SliceGroups
                .Where(g => AreEqual(g.ConnectionKey, clientSliceGroup.ConnectionKey))
                .ToList()
                .Single(g => g.DimensionalityUniqueNames.AreEqual(clientSliceGroup.Dimensionality));
        }

        /// <summary>
        /// Only database and cube names are compared; any other key members are ignored.
        /// </summary>
        static bool AreEqual(ConnectionKey connectionKey, ClientConnectionKey clientConnectionKey)
        {
            return connectionKey.DatabaseName == clientConnectionKey.DatabaseName &&
                   connectionKey.CubeName == clientConnectionKey.CubeName;
        }

        public ClientSliceGroup PopulatedSliceGroup(ClientSliceGroupIdentifier sliceGroupIdentifier)
        {
            ResourceSlicer slicer = state.Slicers.NotNull().First(s => s.Id == sliceGroupIdentifier.SlicerResourceId);
            ICubeConnectionInfo connection = state.GetConnections().First(info => sliceGroupIdentifier.ConnectionKey.Equals(info.Key()));
            var dimensionality = new Dimensionality(sliceGroupIdentifier.Dimensionality);
            return PopulatedSliceGroup(slicer, connection, dimensionality);
        }

        /// <summary>
        /// Shared by the public overload; resolves the group after population so the client model
        /// reflects the populated state.
        /// </summary>
        static ClientSliceGroup PopulatedSliceGroup(ResourceSlicer slicer, ICubeConnectionInfo connection, Dimensionality dimensionality)
        {
            SlicerQuery availableSetQuery = slicer.GetAvailableSetQuery(connection.Key());
            SliceGroup initialSliceGroup = new SlicerDiagnosticQueryEvaluator(new DiagnosticQueryEvaluator(), slicer)
                .Evaluate(connection, () =>
                {
                    // Populating must come before GetSliceGroup inside the lambda so both run
                    // under the diagnostic evaluator.
                    slicer.PopulateSliceGroup(connection, dimensionality);
                    return slicer.SliceGroups.GetSliceGroup(CubeDefinitionFactory.GetCubeDef(connection), dimensionality);
                } );

            var clientSliceGroup = ClientSliceGroup.CreateClientSliceGroup(initialSliceGroup, slicer, availableSetQuery, connection);
            // The same group both shapes and fills the client model, unlike Search, which fills
            // from a separate result.
            clientSliceGroup.Populate(initialSliceGroup, availableSetQuery, CubeDefinitionFactory.GetCubeDef(connection));
            return clientSliceGroup;
        }
    }
}
