/*
 * Builds a CellSetSnapshot for one page of a query result. The injected factory creates an empty
 * snapshot for the page, and the snapshot then fills itself from the cell set. The builder then
 * adds a column tree and a row tree built from the cell set's axes, followed by row header
 * sections, positioning, node addresses and formatting, in that order. The resource supplies the
 * cube definition and the tree settings. SuppressSpacerVines is passed to both the tree factory
 * and the positioning helper, so trees and positioning share one setting.
 */
namespace GarmeFen.Resources.CellSets
{
    using System;
    using System.Collections.Generic;
    using System.Linq;


    using Pelvazo.Collections;
    using Pelvazo.Collections.Trees;
    using Pelvazo.CubeModel;
    using Pelvazo.Helpers;
    using Pelvazo.Olap.Query;
    using Pelvazo.Query.CubeModel;
    using Pelvazo.XpressionGrid;

    using Size = Pelvazo.Helpers.Size;

    public class CellSetSnapshotBuilder
    {
        #region Fields

        private CellSetResource _resource;
        private Func<IPagingRectangle, CellSetSnapshot> _snapshotFactory;

        #endregion


        #region Ctor

        public CellSetSnapshotBuilder(CellSetResource resourceInstance, Func<IPagingRectangle, CellSetSnapshot> snapshotFactory)
        {
            _resource = resourceInstance;
            _snapshotFactory = snapshotFactory;
        }

        #endregion


        #region Properties

        internal bool SuppressSpacerVines { get; set; }

        #endregion Properties


        #region Methods

        /// <summary>
        /// knownAxisLevels must hold exactly two level sequences: the first is used for the column
        /// tree and the second for the row tree. Any other count throws before the factory is
        /// called.
        /// </summary>
        public CellSetSnapshot Build(IPelvazoCellSet cellSet, IPagingRectangle page, IEnumerable<IEnumerable<IPelvazoLevel>> knownAxisLevels, bool isRowsOnlyQuery)
        {
            if (knownAxisLevels.Count() != 2)
            {
                throw new ArgumentException("KnownLevels cannot have more than 2 axes", nameof(knownAxisLevels));
            }

            var snapshot = _snapshotFactory(page);

            snapshot.Populate(cellSet, isRowsOnlyQuery);

            // For a rows-only query the cell set's axis 0 holds the rows. In that case the column
            // tree comes from axis 1 and the row tree from axis 0; otherwise axis 0 gives columns
            // and axis 1 gives rows.
            snapshot.ColumnTree = BuildAxisTree(cellSet.Axes[isRowsOnlyQuery ? 1 : 0], knownAxisLevels.First());
            snapshot.RowTree = BuildAxisTree(cellSet.Axes[isRowsOnlyQuery ? 0 : 1], knownAxisLevels.ElementAt(1));

            // Header sections are taken from the same axis that the row tree was just built from.
            AddRowHeaderSections(snapshot, cellSet.Axes[isRowsOnlyQuery ? 0 : 1]);

            // Positioning runs only once both trees and the row header sections are set on the
            // snapshot. Node addresses are then populated and formatting is applied after it.
            var spacing = new PositioningHelper(snapshot, _resource) { SuppressSpacerVines = SuppressSpacerVines };

            spacing.ApplyPositioning();

            snapshot.PopulateTreeNodeAddresses();

            CellSetSnapshotFormatter.Format(snapshot);

            return snapshot;
        }

        /// <summary>
        /// A tuple counts as an axis-count tuple when its first member's unique name contains the
        /// DomGenerator marker. First() throws for a tuple with no members.
        /// </summary>
        internal static bool IsAxisCountTuple(PelvazoTuple tuple)
        {
            return tuple.Members.First().UniqueName.Contains(DomGenerator.AxisCountMarker);
        }

        private Pelvazo.Collections.Trees.NTree<PartialTupleTreeNodeInfo> BuildAxisTree(PelvazoAxis resultAxis, IEnumerable<IPelvazoLevel> knownLevels)
        {
            // Both flags are inverted from the resource and builder settings. IsAxisCountTuple is
            // passed as the factory's IgnoreTuple predicate.
            var treeFactory = new PartialTupleTreeFactory
            {
                ShouldHierarchize = !_resource.BreakHierarchy,
                ShouldGrowSpacerVines = !SuppressSpacerVines,
                CubeDef = _resource.CubeDef,
                AggregatePosition = _resource.AggregatePosition,
                IgnoreTuple = IsAxisCountTuple
            };

            return treeFactory.BuildPartialTupleTree(resultAxis.Tuples, knownLevels);
        }

        private void AddRowHeaderSections(CellSetSnapshot snapshot, PelvazoAxis pelvazoAxis)
        {
            PelvazoTuple tuple = pelvazoAxis.Tuples.FirstOrDefault();
            // An axis with no tuples still yields one section: a single node holding the
            // null-section placeholder member.
            snapshot.RowHierarchies = tuple != null ? BuildRowHeaderSectionNodes(tuple.Dimensionality) : new NTreeNode<PartialTupleTreeNodeInfo>(new PartialTupleTreeNodeInfo(CreateNullSectionMember())).ToEnumerable();
        }

        /// <summary>
        /// Produces one node per dimensionality entry, in the same order. A name the cube
        /// definition cannot resolve to a hierarchy gets the null-section placeholder, so the node
        /// count always matches the dimensionality count.
        /// </summary>
        private IEnumerable<NTreeNode<PartialTupleTreeNodeInfo>> BuildRowHeaderSectionNodes(IEnumerable<string> rowsDimensionality)
        {
            var cubeDefinition = _resource.CubeDef;

            var nodes = new List<NTreeNode<PartialTupleTreeNodeInfo>>();

            foreach (string dimension in rowsDimensionality)
            {
                var hierarchy = cubeDefinition.GetHierarchy(dimension);
                var member = hierarchy != null
                    ? new PelvazoMember(hierarchy.UniqueName, hierarchy.Description, 0)
                        {
                            Hierarchy = hierarchy.UniqueName,
                            Caption = hierarchy.Caption
                        }
                    : CreateNullSectionMember();

                nodes.Add(new NTreeNode<PartialTupleTreeNodeInfo>(new PartialTupleTreeNodeInfo(member)));
            }

            return nodes;
        }

        /// <summary>
        /// The placeholder uses the null-section name as both its unique name and its hierarchy,
        /// with an empty caption and description.
        /// </summary>
        private static PelvazoMember CreateNullSectionMember()
        {
            return new PelvazoMember(PivotTableAppearanceSettings.NullSectionUniqueName, string.Empty, 0)
                {
                    Hierarchy = PivotTableAppearanceSettings.NullSectionUniqueName,
                    Caption = string.Empty
                };
        }

        #endregion
    }
}
