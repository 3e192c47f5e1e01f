/*
 * Represents a scorecard-style composite KPI as a tree of ScorecardItemNodeInfo nodes whose root
 * is always created as a group node. Most interface members either read the root node directly
 * (appearance, filter providers, connections) or walk the whole tree in pre-order to collect
 * filters, layer sets, references and connection keys. On load, filter sets are re-keyed so every
 * connection key carries a cube name taken from the root's connections.
 * RegenerateChildFilterProviders links filters into a chain: each non-root node takes its parent's
 * node value as its provider, and each loaded KPI takes its own node. Drill-through works on a
 * renamed, unsaved clone whose root filters get the drill sets inserted first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.Attributes;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Core.Security;
using GarmeFen.Core.Uniques;
using GarmeFen.Resources.DataSources;
using GarmeFen.Resources.Diagnosis;
using GarmeFen.Resources.Kpis;
using GarmeFen.Resources.Printing;
using GarmeFen.Resources.Query;
using GarmeFen.Resources.Query.Filters;
using GarmeFen.Resources.Themes;
using Pelvazo.Collections;
using Pelvazo.Collections.Trees;
using Pelvazo.Logging;
using Pelvazo.Olap.Query;
using Pelvazo.Query;
using Pelvazo.Query.Connections;
using Pelvazo.Query.Diagnosis;
using Pelvazo.Query.Filters;
using Pelvazo.Query.QueryParts;
using Pelvazo.Query.SchemaRemapping;
using Pelvazo.Text;

namespace GarmeFen.Resources.Scorecards
{
    /// <summary>
    /// Scorecard resource whose content lives in ItemTree; many members dereference
    /// ItemTree.Root.NodeValue without checks, so the tree must always have a root with a value.
    /// </summary>
    [Serializable]
    [ResourceTypeInfo(typeof(CompositeKpiTypeInfo))]
    [ResourceGranularity(ResourceGranularity.Kpi)]
    [DisplayTargets(DisplayTarget.Browser)]
    public class CompositeKpi : Resource, IQueryPartContainer, ISchemaObjectContainer, IReferencesContainer, IHasCubeConnections, IHasPrintSettings, IPrintable, IThemeable, IHasTitle, IFilterable, IDrillTarget, IUsesConnectionKeys, INotifyOnExport, IDiagnosable
    {
        [XmlIgnore]
        public ScorecardAppearance ScorecardAppearance
        {
            // Appearance of the whole scorecard is the root node's appearance, so it follows
            // whatever tree ItemTree currently holds.
            get { return ItemTree.Root.NodeValue.Appearance; }
        }

        public ScorecardRollupType RollupType { get; set; }
        /// <summary>
        /// Callers mutate this list in place (ApplyDefaults clears and refills it); the setter
        /// exists only for XML serialization.
        /// </summary>
        public List<string> VisibleColumns
        {
            get { return _visibleColumns; }
            [Pelvazo.Attributes.ForXmlSerializationOnly]
            set { _visibleColumns = value; }
        }

        private List<string> _visibleColumns = new List<string>();
        /// <summary>
        /// Not set by the constructors; it stays null until ApplyDefaults assigns it or
        /// serialization fills it.
        /// </summary>
        public SerializableDictionary<string, LocalizableString> ColumnCaptions { get; set; }

        private PrintOptions _printSettings = new PrintOptions();

        public PrintOptions PrintSettings
        {
            get { return _printSettings; }
            set { _printSettings = value; }
        }

        public bool ShowSlicersInline { get; set; }

        public ResourceReference<Resources.RichTextObjects.RichTextObject> Title { get; set; }

        /// <summary>
        /// Lets the title rich text see both the filters reaching this resource (through the
        /// pass-through provider) and the root node's own filters.
        /// </summary>
        public void AddTitleFilterProviders(Resources.RichTextObjects.RichTextObject titleResource)
        {
            titleResource.FilterProviders.Add(new PassThroughFilterProvider(this));
            titleResource.FilterProviders.Add(ItemTree.Root.NodeValue.Filters);
        }

        private NTree<ScorecardItemNodeInfo> _itemTree = new NTree<ScorecardItemNodeInfo>();

        #region Constructors

        public CompositeKpi()
        {
            // The root starts as a group node; the appearance, filter providers and connections of
            // the whole resource are all read from it.
            ItemTree.Root.NodeValue = new ScorecardItemNodeInfo(ScorecardNodeType.Group);
            RollupType = ScorecardRollupType.WeightedAverage;
            PlaceholderSizes = new SerializableDictionary<Guid, int>();
            Title = new ResourceReference<Resources.RichTextObjects.RichTextObject>(new Resources.RichTextObjects.RichTextObject());
            ResourceThemeResource = new ResourceReference<Theme>(new Theme());
            ShowSlicersInline = true;
        }

        public CompositeKpi(string name)
            : this()
        {
            Name = new LocalizableString(name);
        }

        #endregion

        #region IHasCubeConnections members

        /// <summary>
        /// Cube names are populated after the base load has run, because the method reads
        /// Connections from the loaded tree.
        /// </summary>
        protected override void OnLoad(IInsecureResourceService insecureResourceService)
        {
            base.OnLoad(insecureResourceService);
            PopulateFilterConnectionKeyCubeNames();
        }

        /// <summary>
        /// This method permits us to populate CubeName in ConnectionKeys for old legacy saved resources (before ConnectionKey refactoring)
        /// </summary>
        private void PopulateFilterConnectionKeyCubeNames()
        {
            // Root connections indexed by database name, with null connections removed, so keys
            // lacking a cube name can be resolved by database.
            var connectionsByDatabase = Connections.NotNull().ToDictionarySafe(c => c.DatabaseName);
            // Dimension KPI slice nodes are skipped; every other node has its filter sets passed
            // to Init again with rewritten keys.
            foreach (NTreeNode<ScorecardItemNodeInfo> node in ItemTree.PreOrder.Where(n => !n.IsDimensionKpiSlice()))
            {
                // Filter entries whose key could not be resolved are absent from the pairs handed
                // to Init.
                node.NodeValue.Filters.FilterSets.Init(FilterSetsWithPopulatedConnectionKeyCubeNames(node.NodeValue.Filters.FilterSets, connectionsByDatabase));
            }
        }

        /// <summary>
        /// Lazily yields each filter set under its resolved key and leaves out entries whose key
        /// resolves to null.
        /// </summary>
        private static IEnumerable<KeyValuePair<ConnectionKey, SetList>> FilterSetsWithPopulatedConnectionKeyCubeNames(SerializableDictionary<ConnectionKey, SetList> filterSets, Dictionary<string, ICubeConnectionInfo> connectionsByDatabase)
        {
            foreach (var kvp in filterSets.AsEnumerable())
            {
                ConnectionKey newKey = ConnectionKeyWithPopulatedCubeName(kvp.Key, connectionsByDatabase);
                if (newKey.IsNotNull())
                {
                    yield return KeyValuePair.Create(newKey, kvp.Value);
                }
            }
        }

        private static ConnectionKey ConnectionKeyWithPopulatedCubeName(ConnectionKey oldKey, Dictionary<string, ICubeConnectionInfo> connections)
        {
            // Example: a key with database "Sales" and an empty cube name is replaced by Key() of
            // the root connection whose DatabaseName is "Sales"; if there is no such connection
            // the result is null and the entry is dropped.
            if (oldKey.CubeName.IsNotEmpty())
            {
                //no need to modify it
                return oldKey;
            }
            ICubeConnectionInfo cubeConnection = connections.Get(oldKey.DatabaseName);
            return cubeConnection.IsNull() ? null : cubeConnection.Key();
        }

        /// <summary>
        /// Resets the visible columns to the defaults and replaces the captions with a dictionary
        /// built from ScorecardColumns.Captions, discarding earlier column choices.
        /// </summary>
        public override void ApplyDefaults(IOrganizationScopedProfile userProfile, object args)
        {
            base.ApplyDefaults(userProfile, args);

            VisibleColumns.Clear();
            VisibleColumns.AddRange(ScorecardColumns.Default);
            ColumnCaptions = new SerializableDictionary<string, LocalizableString>(ScorecardColumns.Captions);
        }
        #endregion

        #region ISchemaObjectContainer members

        public SerializableDictionary<Guid, int> PlaceholderSizes { get; set; }

        /// <summary>
        /// Pairs each node's filter query parts with their connection keys, then appends the layer
        /// sets of each KPI node whose KPI can be loaded, keyed by that KPI's connection. KPI nodes
        /// whose KPI cannot be loaded contribute only their filters. Schema remapping, remappable
        /// references and connection diagnosis all build on this sequence.
        /// </summary>
        public IEnumerable<ConnectionQueryPart> ConnectionKeyedTopLevelQueryParts
        {
            get
            {
                return
                    ItemTree.PreOrder.SelectMany(n => n.NodeValue.Filters.ConnectionKeyedTopLevelQueryParts())
                    .Concat(
                        ItemTree.PreOrder.Select(n => new { node = n, kpi = n.GetKpiSafe() }).Where(n => n.node.IsKpi() && n.kpi.IsNotNull())
                        .Select(n => new ConnectionQueryPart(n.kpi.Connection.Key(), n.node.NodeValue.LayerSets))
                    );
            }
        }

        public IEnumerable<IRemappableSchemaObject> GetSchemaObjects(ConnectionKey connectionKey, IRemappableSchemaObjectFactory schemaObjectFactory)
        {
            return CoreRemappableSchemaObjectGenerator.GetSchemaObjects(ConnectionKeyedTopLevelQueryParts, connectionKey, schemaObjectFactory);
        }

        public void PopulateDimensionality(ICubeConnectionInfo cubeConnectionInfo, IDimensionalityCalculator dimensionalityCalculator)
        {
            this.PopulateQueryPartDimensionality(dimensionalityCalculator, cubeConnectionInfo);
        }
        #endregion

        #region IHasReferencesContainer members
        /// <summary>
        /// References come from the same connection-keyed query parts used for schema remapping.
        /// </summary>
        public IEnumerable<IRemappableReference> RemappableReferences { get { return QueryPartReferenceGenerator.GetQueryPartReferences(ConnectionKeyedTopLevelQueryParts); } }
        #endregion

        #region IResourceReferenceContainer Members
        /// <summary>
        /// Uses two pre-order passes. The first collects KPI resources (from KPI nodes and groups
        /// with KPI rollup) and any node's status icons. The second collects query parts: layer
        /// sets and filter sets for KPI nodes, filter sets only for groups. Nodes of other kinds
        /// add no query parts. Title and theme are added only when present, through Maybe.
        /// </summary>
        public override IReadOnlyList<IResourceReference> GetRequiredResourceReferences()
        {
            List<IResourceReference> resourceReferences = new List<IResourceReference>();
            foreach (var node in ItemTree.PreOrder)
            {
                if (node.IsKpi() || node.IsGroupWithKpiRollup())
                {
                    resourceReferences.Add(node.NodeValue.Resource);
                }

                if (node.NodeValue.StatusIcons != null)
                {
                    resourceReferences.Add(node.NodeValue.StatusIcons);
                }
            }

            var queryParts = new List<IQueryPart>();
            foreach (var node in ItemTree.PreOrder)
            {
                if (node.IsKpi())
                {
                    queryParts.AddRange(node.NodeValue.LayerSets.Sets);
                    queryParts.AddRange(node.NodeValue.Filters.FilterSets.Values);
                }
                else if (node.IsGroup())
                {
                    queryParts.AddRange(node.NodeValue.Filters.FilterSets.Values);
                }
            }

            return base.GetRequiredResourceReferences()
                .Concat(resourceReferences)
                .Concat(Title.Maybe())
                .Concat(ResourceThemeResource.Maybe())
                .Concat(queryParts.GetResourceReferences()).ToArray();
        }

        /// <summary>
        /// Drill-through links are optional references; nodes without an appearance or without a
        /// link add nothing.
        /// </summary>
        public override IReadOnlyList<IResourceReference> GetOptionalResourceReferences()
        {
            return base.GetOptionalResourceReferences()
                .Concat(
                    ItemTree.PreOrder.Select(n => n.NodeValue.Appearance?.DrillThroughLink)
                        .NotNull().ToArray()
                ).ToArray();
        }

        /// <summary>
        /// Only drill-through links found in the given collection are set to null; other appearance
        /// settings stay as they are.
        /// </summary>
        public override void RemoveOptionalResourceReferences(IReadOnlyCollection<IResourceReference> references)
        {
            ItemTree.PreOrder.Select(n => n.NodeValue.Appearance)
                .NotNull()
                .Where(a => references.Contains(a.DrillThroughLink))
                .ForEach(a => a.DrillThroughLink = null);
        }
        #endregion

        #region CompositeKpi members

        /// <summary>
        /// KPI nodes whose referenced resource no longer exists, found by scanning the tree in
        /// pre-order.
        /// </summary>
        public IEnumerable<NTreeNode<ScorecardItemNodeInfo>> KpiNodesWithBrokenReferences
        {
            get
            {
                return ItemTree.PreOrder.Where(node => node.IsKpi() && !node.NodeValue.Resource.ResourceExists);
            }
        }

        public NTree<ScorecardItemNodeInfo> ItemTree
        {
            get { return _itemTree; }
            // Replacing the tree re-links the parent pointers, which RemoveItem and
            // RegenerateChildFilterProviders rely on through node.Parent.
            [Pelvazo.Attributes.ForXmlSerializationOnly]
            set
            {
                _itemTree = value;
                _itemTree.ResetParents();
            }
        }

        /// <summary>
        /// Returns null when no node has the id; SingleOrDefault throws if more than one node
        /// shares it.
        /// </summary>
        public NTreeNode<ScorecardItemNodeInfo> FindItem(Guid targetId)
        {
            return ItemTree.FindAll(nodeInfo => nodeInfo.Id == targetId).SingleOrDefault();
        }

        /// <summary>
        /// Expects the id of an existing non-root node; for an unknown id node is null, and the
        /// root has no Parent to remove it from.
        /// </summary>
        public void RemoveItem(Guid targetId)
        {
            NTreeNode<ScorecardItemNodeInfo> node = FindItem(targetId);
            node.Parent.RemoveChild(node);
        }

        /// <summary>
        /// Removes Filters that are not found on the cube connections of their node.
        /// </summary>
        public void CleanUpFilters()
        {
            // Each node's filters are checked against that node's own connections, not the root's.
            foreach (NTreeNode<ScorecardItemNodeInfo> node in ItemTree.PreOrder)
            {
                node.NodeValue.Filters.CleanFilters(node.GetConnections());
            }
        }

        public void ClearNodeResults()
        {
            ItemTree.PreOrder.ForEach(node => node.ClearNodeResults());
        }

        /// <summary>
        /// Rebuilds provider links top-down in level order. The root is skipped, so providers
        /// attached to it through FilterProviders are kept. Each other node gets its parent's node
        /// value as its only provider, and the KPI of a KPI node or KPI-rollup group gets its node.
        /// Filters therefore flow from the root down to every KPI.
        /// </summary>
        public void RegenerateChildFilterProviders()
        {
            foreach (NTreeNode<ScorecardItemNodeInfo> node in ItemTree.LevelOrder.Where(node => !node.IsDimensionKpiSlice()))
            {
                if (node.IsRoot)
                    continue;

                node.NodeValue.FilterProviders.Clear();
                node.NodeValue.FilterProviders.Add(node.Parent.NodeValue);

                if (node.IsKpi() || node.IsGroupWithKpiRollup())
                {
                    Kpi kpi = node.GetKpiSafe();
                    // A KPI that cannot be loaded is left unlinked; the node itself was already
                    // relinked above.
                    if (kpi.IsNull())
                    {
                        continue;
                    }

                    kpi.FilterProviders.Clear();
                    kpi.FilterProviders.Add(node.NodeValue);
                }
            }
        }

        #region Themes

        public ResourceReference<Theme> ResourceThemeResource { get; set; }

        public Theme LocalTheme
        {
            // Returns the theme reference's write instance, so edits made through LocalTheme apply
            // to the theme this resource references.
            get { return ResourceThemeResource.ResourceForWrite; }
        }

        public override void RefreshResourceContent()
        {
            // Results are cleared and each KPI is refreshed node by node before the base refresh
            // runs.
            ItemTree.PreOrder.ForEach(node =>
            {
                node.ClearNodeResults();
                node.RefreshKpi();
            });
            base.RefreshResourceContent();
        }

        #endregion

        /// <summary>
        /// Searches non-slice nodes in pre-order and returns the first match. For a KPI node its
        /// layer sets are searched first; a hit reports the KPI's connection and onKpiSlices true.
        /// Otherwise the node's filters are searched for each accessible connection, reporting that
        /// connection and onKpiSlices false. With no match the result is null, null and false.
        /// </summary>
        public NTreeNode<ScorecardItemNodeInfo> FindItemContainingQueryPart(Guid queryPartId, out ICubeConnectionInfo connection, out bool onKpiSlices)
        {
            foreach (NTreeNode<ScorecardItemNodeInfo> node in ItemTree.PreOrder.Where(n => !n.IsDimensionKpiSlice()))
            {
                if (node.IsKpi())
                {
                    bool ignore;
                    // Only the Guid predicate matters here; the remaining arguments are null or
                    // zero and the out flag is not used.
                    if (node.NodeValue.LayerSets.RecurseOnQuery(qp => qp.Guid == queryPartId, null, null, null, null, out ignore, 0).Any())
                    {
                        connection = node.GetKpi().Connection;
                        onKpiSlices = true;
                        return node;
                    }
                }

                foreach (ICubeConnectionInfo conn in node.GetAccessibleConnections())
                {
                    bool ignore2;
                    if (node.NodeValue.Filters.ForConnection(conn).RecurseOnQuery(qp => qp.Guid == queryPartId, null, null, null, null, out ignore2, 0).Any())
                    {
                        connection = conn;
                        onKpiSlices = false;
                        return node;
                    }
                }
            }

            connection = null;
            onKpiSlices = false;
            return null;
        }

        #endregion

        #region IFilterable members

        /// <summary>
        /// Exposes the root node's provider list, so providers added through IFilterable attach to
        /// the root, which RegenerateChildFilterProviders never clears.
        /// </summary>
        public List<IFilterProvider> FilterProviders { get { return ItemTree.Root.NodeValue.FilterProviders; } }

        #endregion

        #region IHasCubeConnections members

        public IEnumerable<ICubeConnectionInfo> Connections
        {
            // Connections of the whole resource are those reported by the root node.
            get { return ItemTree.Root.GetConnections(); }
        }

        public IEnumerable<ICubeConnectionInfo> AccessibleConnections
        {
            get { return ItemTree.Root.GetAccessibleConnections(); }
        }

        #endregion

        #region IDrillTarget members

        /// <summary>
        /// Works on a clone with a new Guid, named after the drill source and marked unsaved. For
        /// every connection of the clone, the sets built from the providers are inserted at index 0
        /// of the root filters, ahead of the existing root filters. IsPersisted is read from this
        /// instance, not the clone.
        /// </summary>
        public Resource DrillThroughOnProviders(LocalizableString sourceName, params IFilterProvider[] filterProviders)
        {
            CompositeKpi thisCloned = (CompositeKpi)CloneAndReplaceGuid();
            thisCloned.Name = IDrillTargetExtensions.BuildDrillResourceName(thisCloned, sourceName);
            thisCloned.MarkAsUnsaved();

            foreach (ICubeConnectionInfo connection in thisCloned.Connections)
            {
                thisCloned.ItemTree.Root.NodeValue.Filters.ForConnection(connection).Sets.InsertRange(0,
                    DrillTargetHelper.GetSetsForConnection(connection, filterProviders, IsPersisted).Sets);
            }

            return thisCloned;
        }

        #endregion IDrillTarget members

        #region IUsesConnectionKeys members

        public IEnumerable<ConnectionKey> ConnectionKeys
        {
            // Keys come only from node filter sets, so KPI connections are not included; a key
            // used by several nodes appears once per node.
            get { return ItemTree.PreOrder.SelectMany(n => n.NodeValue.Filters.FilterSets.Keys); }
        }

        public void UpdateConnectionCatalogs(ConnectionKey oldKey, ConnectionKey newKey)
        {
            // Rewrites oldKey to newKey in every node's filter-set dictionary.
            ItemTree.PreOrder.Select(n => n.NodeValue.Filters.FilterSets).ForEach(f =>
            {
                f.UpdateConnectionDictionary(oldKey, newKey);
            });
        }

        #endregion

        #region IDiagnosable Members

        public IEnumerable<ResourceDiagnosis> DiagnoseForValidation(IQueryDiagnosisContainerFactory diagnosisContainerFactory)
        {
            // Lazily concatenates the title, missing-KPI, missing drill-link and connection
            // diagnoses, in that order.
            return this.DiagnoseTitle()
                .Concat(DiagnoseMissingKpis())
                .Concat(DiagnoseMissingLinks())
                .Concat(DiagnoseConnections());
        }

        private IEnumerable<QueryPartDiagnosis> DiagnoseConnections()
        {
            return QueryDiagnosableHelper.DiagnoseConnections(AccessibleConnections, ConnectionKeyedTopLevelQueryParts);
        }

        private IEnumerable<MissingResourceDiagnosis> DiagnoseMissingLinks()
        {
            // Only nodes that have both an appearance and a drill-through link are checked.
            return MissingResourceDiagnosis.Diagnose(ItemTree.PreOrder.Select(node => node.NodeValue.Appearance?.DrillThroughLink).NotNull(),
                MissingResourceRelationship.DrillTarget);
        }

        private IEnumerable<MissingResourceDiagnosis> DiagnoseMissingKpis()
        {
            return MissingResourceDiagnosis.Diagnose(KpiNodes.Select(node => node.NodeValue.Resource), MissingResourceRelationship.ScorecardContent);
        }

        public bool RanDiagnosis
        {
            get
            {
                // True when any KPI that can be loaded has a query that ran diagnosis or holds a
                // diagnosable exception; KPIs that cannot be loaded are ignored.
                return KpiNodes.Select(k => k.GetKpiSafe()).NotNull().Select(k => k.Query).Any(query => query.RanDiagnosis || query.LastDiagnosableException.IsNotNull());
            }
        }

        #endregion

        public IEnumerable<NTreeNode<ScorecardItemNodeInfo>> KpiNodes
        {
            // Post-order yields KPI nodes from the deepest levels first, so children come before
            // their parents.
            get { return ItemTree.PostOrder.Where(n => n.IsKpi()); }
        }

        public void OnExport()
        {
            // Refreshes the connection key captions when the resource is exported.
            this.UpdateConnectionKeyCaptions();
        }
    }
}
