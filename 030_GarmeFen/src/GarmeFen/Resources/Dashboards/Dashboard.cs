/*
 * Keeps a dashboard made of a layout tree of cells, per-cell settings keyed by cell instance id,
 * global filters and a global slicer, and answers other services by merging the global parts with
 * every cell's parts. Deserialization wires filter providers into the global slicer, copies
 * reference names onto cells, clears slicer connections and fills in zoom settings that are
 * missing. Loading then strips circular slicer links between cells before dropping linked
 * resources that no longer exist. Most members rebuild their result from CellInformation on each
 * call, so they reflect the current cells rather than a cached copy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Pelvazo.Attributes;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.Attributes;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Core.Security;
using GarmeFen.Core.Uniques;
using GarmeFen.Resources.Diagnosis;
using GarmeFen.Resources.Query;
using GarmeFen.Resources.DataSources;
using GarmeFen.Resources.Printing;
using GarmeFen.Resources.Query.Filters;
using GarmeFen.Resources.Slicers;
using GarmeFen.Resources.Themes;
using Pelvazo.Collections;
using Pelvazo.Collections.Trees;
using Pelvazo.Olap.Query;
using Pelvazo.Query;
using Pelvazo.Query.Connections;
using Pelvazo.Query.Diagnosis;
using Pelvazo.Query.Filters;
using Pelvazo.Query.QueryParts;
using Pelvazo.Query.SchemaRemapping;
using Pelvazo.Utilities;

namespace GarmeFen.Resources.Dashboards {
    /// <summary>
    /// A coarse-grained resource shown on a scorecard tab. Its cells point at other resources
    /// through CellInformation, and the interfaces it implements are served by walking those cells.
    /// </summary>
    [Serializable]
    [ResourceTypeInfo(typeof(DashboardTypeInfo))]
    [ResourceGranularity(ResourceGranularity.Coarse)]
    [DisplayTargets(DisplayTarget.ScorecardTab)]
    public class Dashboard : Resource, IThemeable, IHasPrintSettings, IPrintable, IFilterable, IDrillTarget, IQueryPartContainer, IReferencesContainer, IHasCubeConnections, IUsesConnectionKeys, ISchemaObjectContainer, INotifyOnExport, IDiagnosable
    {
        /// <summary>
        /// Fixed instance Id for the Title cell.
        /// </summary>
        public static readonly Guid TitleCellInstanceId = new Guid("45DBE1AF-C062-4517-9122-A78116231A9F");

        /// <summary>
        /// The base defaults run first, so the landscape orientation, fit-to-screen sizing and
        /// fixed zoom set here replace whatever the base applied.
        /// </summary>
        public override void ApplyDefaults(IOrganizationScopedProfile userProfile, object args)
        {
            base.ApplyDefaults(userProfile, args);
            PrintSettings.Orientation = PrintPageOrientation.Landscape;
            Layout.SizeMode = DashboardSizeMode.FitToScreen;
            Layout.ZoomMode = DashboardZoomMode.FixedSize;
            // With the DashboardZoom switch on, a new dashboard starts at the wide desktop size;
            // otherwise it starts at the default size.
            Layout.Size = ResourceSwitch.DashboardZoom.Enabled
                ? DashboardLayout.DesktopWideSize
                : DashboardLayout.DefaultSize;
        }

        public override void OnDeserialize()
        {
            base.OnDeserialize();
            // The global slicer receives three providers in this order: a pass-through over this
            // dashboard, the dashboard's measure groups, then the global filter collection.
            GlobalSlicer.ResourceForWrite.FilterProviders.Add(new PassThroughFilterProvider(this));
            GlobalSlicer.ResourceForWrite.FilterProviders.Add(new DashboardMeasureGroupsFilterProvider(this));
            GlobalSlicer.ResourceForWrite.FilterProviders.Add(GlobalFilters);

            // Set the ResourceName on all cells
            foreach (var dashboardCell in Layout.RootNode.Leaves().Select(n => n.Cell).Append(Layout.BackgroundCell)) {
                // The background cell is included alongside the leaf cells. A cell whose lookup
                // gives null keeps its existing HasResource and ResourceName values.
                var cellInfo = CellInformation[dashboardCell.InstanceId];
                if (cellInfo != null) {
                    IResourceReference resourceReference = cellInfo.ResourceReference;
                    dashboardCell.HasResource = resourceReference != null;
                    dashboardCell.ResourceName = resourceReference?.Name?.Value;
                    
                    // Cells that show a KPI get ExtraPadding of 2. Cells of any other type keep
                    // their current padding.
                    if (resourceReference != null && resourceReference.ResourceTypeName == Kpis.Kpi.KpiTypeName) {
                        dashboardCell.ExtraPadding = 2;
                    }
                }
            }
            
            // After deserialization the global slicer and every non-null cell slicer have their
            // Connection set to null.
            GlobalSlicer.ResourceForWrite.Connection = null;
            CellInformation.Values.Select(c => c.Slicers).NotNull()
                .ForEach((ResourceReference<Slicer> s) => { s.ResourceForWrite.Connection = null; });
            
            // Applies only when the zoom switch is on and the stored layout has no zoom mode. A
            // fixed-size layout keeps its size with fixed zoom. Any other size mode becomes
            // ScaleToFit and its stored size is replaced by the wide desktop size.
            if (ResourceSwitch.DashboardZoom.Enabled && !Layout.ZoomMode.HasValue) {
                if (Layout.SizeMode == DashboardSizeMode.FixedSize) {
                    Layout.ZoomMode = DashboardZoomMode.FixedSize;
                } else {
                    Layout.ZoomMode = DashboardZoomMode.ScaleToFit;
                    Layout.Size = DashboardLayout.DesktopWideSize;
                }
            }
        }

        /// <summary>
        /// Circular slicer links are broken before dead linked resources are removed. Both steps
        /// edit only this dashboard's cell data.
        /// </summary>
        protected override void OnLoad(IInsecureResourceService insecureResourceService) {
            base.OnLoad(insecureResourceService);
            BreakCircularReferences();
            CleanUpDeletedCellLinks();
        }

        private void CleanUpDeletedCellLinks()
        {
            // Every cell's LinkedResources list loses each entry whose ResourceExists is false.
            // Cells whose lists are already empty are unaffected.
            CellInformation.Values.ForEach(cell => cell.LinkedResources.RemoveAll(r => !r.ResourceExists));
        }
        
        /// <summary>
        /// There sort of was a risk, this could introduce bad data (and a big circular loop) into the dashboard.
        /// So the goal of this is to find circular references into a dashboard as soon as possible and auto-kill
        /// that circular connection. I do not think this is a perfect solution, but it might be acceptable. I thought
        /// this was the safest of options available. (91% proof).
        /// </summary>
        internal void BreakCircularReferences() {
            // Each leaf cell becomes the root of a tree whose children are the cells named by its
            // SlicerInstanceIds. Ids that GetCell cannot resolve are dropped from the tree. For
            // each reported pair, the Value cell's id is removed from the Key cell's
            // SlicerInstanceIds. If cell A lists B and B lists A, one reported pair cuts one
            // direction of that loop.
            Pelvazo.Collections.CollectionExtensions.EnumerateShallowCopy(
                from c in Layout.RootNode.Leaves().Select(n => n.Cell.AsTreeNode(
                        cell => cell.SlicerInstanceIds.Select(GetCell).NotNull()))
                from cr in c.FindCircularReferences()
                select cr)
            .ForEach(
                cr => cr.Key.Value.SlicerInstanceIds.Remove(cr.Value.Value.InstanceId)
            );
        }

        /// <summary>
        /// Used to upgrade a dashboard in a lazy way. Do not use often, only when dashboards are known
        /// to be opened (e.g. show on dashboard builder)
        /// </summary>
        public override void DeferredUpgrade() {
            // Upgrades each non-null cell slicer and the global slicer. Each gets a delegate
            // rather than a list, so Connections is only computed when a slicer calls it.
            CellSlicers
                .Append(GlobalSlicer)
                .ForEach((ResourceReference<Slicer> s) 
                    => s.ResourceForWrite.DeferredUpgrade(() => Connections));
            
        }

        public IEnumerable<ICubeConnectionInfo> Connections
        {
            get
            {
                // Only cells with a usable resource reference contribute. The list is rebuilt on
                // every read, so callers that read it twice pay for two collections.
                return CellInformation.Values.Where(info => info.ResourceReference != null && info.ResourceReference.IsUsable)
                    .Select(info => info.ResourceReference.ResourceForRead).GetAllConnections()
                    .ToList();
            }
        }

        public IEnumerable<ICubeConnectionInfo> AccessibleConnections
        {
            // Narrows Connections to the accessible ones, computing the full list first.
            get { return this.Connections.Accessible(); }
        }

        public override IReadOnlyList<IResourceReference> GetRequiredResourceReferences()
        {
            // The global slicer, the global filter references, every cell reference, the dashboard
            // theme and the default cell theme are all added on top of the base references.
            return base.GetRequiredResourceReferences()
                .Append((IResourceReference)GlobalSlicer)
                .Concat(GlobalFilters.GetResourceReferences())
                .Concat(GetRequiredCellResourcesReferences())
                .Append(Appearance.Theme)
                .Append(Appearance.DefaultCellTheme.Reference)
                .ToArray();
        }

        /// <summary>
        /// Collects all the referenced resources (e.g. charts) in the cells.
        /// </summary>        
        public IEnumerable<IResourceReference> GetRequiredCellResourcesReferences()
        {
            // Per cell this gathers the resource reference, the cell slicer, the references held
            // by a non-null filter collection, the colour scheme's reference and the cell styles.
            // Null entries from any source are removed at the end.
            return CellInformation.Values.Select(i => (IResourceReference) i.ResourceReference)
                .Concat(CellInformation.Values.Select(i => i.Slicers)) // Dodgy, but works (All cell slicers have to be saved)
                .Concat(CellInformation.Values.Select(i => i.Filters).NotNull().SelectMany(f => f.GetResourceReferences()))
                .Concat(CellInformation.Values.Select(i => i.ColorScheme).Select(t => t.Reference))
                .Concat(CellInformation.Values.Select(i => i.CellStyles))
                .NotNull()
                .ToArray();
        }

        public override IReadOnlyList<IResourceReference> GetOptionalResourceReferences()
        {
            // Linked resources, which diagnosis treats as drill targets, are optional references.
            // Each cell's LinkedResources list is appended to the base result.
            return base.GetOptionalResourceReferences()
                .Concat(CellInformation.Values.SelectMany(i => i.LinkedResources))
                .ToArray();
        }
        
        public override void RemoveOptionalResourceReferences(IReadOnlyCollection<IResourceReference>  references)
        {
            // Removes from each cell's LinkedResources every entry found in the given collection,
            // matched with that collection's Contains.
            CellInformation.Values.ForEach(i => i.LinkedResources.RemoveAll(r => references.Contains(r)));
        }
        
        /// <summary>
        /// Returns the cell with a specified ID, or null if the cell can't be found
        /// </summary>
        public DashboardCell GetCell(Guid cellInstanceId)
        {
            // Searches only the leaves of the layout tree, in tree order, so the background cell
            // is never found here. It returns null when no leaf matches.
            return Layout.RootNode.Leaves().Select(n => n.Cell).NotNull().FirstOrDefault(c => c.InstanceId == cellInstanceId);
        }
        
        /// <summary>
        /// Returns the cell with a specified ID, even if the cell is a background cell.
        /// Returns null if the cell can't be found
        /// </summary>
        public DashboardCell GetCellOrBackgroundCell(Guid instanceId)
        {
            // The background cell is checked first because GetCell cannot reach it.
            if (IsBackgroundCell(instanceId))
            {
                return Layout.BackgroundCell;
            }
            
            return GetCell(instanceId);
        }

        private bool IsBackgroundCell(Guid instanceId)
        {
            return instanceId == Layout.BackgroundCell.InstanceId;
        }
        
        public void CleanUpFilters()
        {
            // The SystemUserContext stays active for the whole cleanup and is disposed at the end
            // of the block, even if a step throws.
            using (new SystemUserContext())
            {
                // Global filters and the global slicer are cleaned against the connections of all
                // cells. Each cell's filters and slicer are cleaned only against that cell's own
                // resource connections.
                GlobalFilters.CleanFilters(Connections);
                GlobalSlicer.ResourceForWrite.CleanUp(Connections);
                foreach (var cellInfo in CellInformation.Values)
                {
                    var resource = cellInfo.ResourceReference;
                    // When a cell's resource is itself a slicer, it is cleaned against its own
                    // Connections.
                    resource?.ResourceForRead.IfIs<Slicer>(s => s.CleanUp(s.Connections));

                    // This is null when the cell has no resource reference, and that null is what
                    // the cell's filters and slicer receive.
                    var cellConnections = cellInfo.ResourceReference?.ResourceForRead.Maybe().GetAllConnections();
                    cellInfo.Filters?.CleanFilters(cellConnections);
                    cellInfo.Slicers?.ResourceForWrite.CleanUp(cellConnections);
                }
            }
        }

        /// <summary>
        /// Exposes the appearance theme cast to Theme.
        /// </summary>
        public Theme LocalTheme => (Theme)this.Appearance.Theme;

        public PrintOptions PrintSettings
        {
            get { return _printSettings; }
            set { _printSettings = value; }
        }

        private PrintOptions _printSettings = new PrintOptions();

        public DashboardLayout Layout { get; set; } = new DashboardLayout();
        public DashboardAppearance Appearance { get; set; } = new DashboardAppearance();
        public bool ShowSlicersInline { get; set; } = true;

        /// <summary>
        /// Keyed by cell instance id, the same id that OnDeserialize, GetCell and GetCellInfo use
        /// for lookups.
        /// </summary>
        public SerializableDictionary<Guid, DashboardCellInfo> CellInformation { get; set; } = new SerializableDictionary<Guid, DashboardCellInfo>();

        public SerializableDictionary<Guid, int> PlaceholderSizes { get; set; } = new SerializableDictionary<Guid, int>(); 

        public FilterCollection GlobalFilters { get; set; } = new FilterCollection();
        /// <summary>
        /// A new dashboard starts with its own empty slicer as the global slicer.
        /// </summary>
        public ResourceReference<Slicer> GlobalSlicer { get; set; } = new ResourceReference<Slicer>(new Slicer());

        [XmlIgnore]
        public List<IFilterProvider> FilterProviders { get; } = new List<IFilterProvider>();

        public override void RefreshResourceContent()
        {
            // Cell caches are cleared before anything is refreshed. After that come the global
            // slicer, then embedded cell resources only, since linked ones are not refreshed here,
            // then every non-null cell slicer.
            base.RefreshResourceContent();

            // clear cell caches
            CellInformation.Values.ForEach(cell => cell.ClearResourceCache());

            GlobalSlicer.ResourceForWrite.RefreshResourceContent();

            CellInformation.Values.Select(c => c.ResourceReference).NotNull()
                .Where(r => r.ReferenceType == ResourceReferenceType.Embedded)
                .ForEach(r => r.ResourceForWrite.RefreshResourceContent());
            
            // These should be embedded slicers
            CellInformation.Values.Select(c => c.Slicers).NotNull()
                .ForEach(r => r.ResourceForWrite.RefreshResourceContent());
        }

        /// <summary>
        /// Duplicates a dashboard
        /// </summary>
        public Resource DrillThroughOnProviders(LocalizableString sourceName, params IFilterProvider[] filterProviders) {
            // Works on a clone with a new id, named from sourceName and marked unsaved.
            var dashboard = (Dashboard)this.CloneAndReplaceGuid();
            dashboard.Name = dashboard.BuildDrillResourceName(sourceName);
            dashboard.MarkAsUnsaved();
            // For each of the clone's connections, filter components for that catalog are taken
            // from every provider and turned into sets, which also fills the clone's global
            // slicer. The sets are inserted at the front of the clone's global filters for that
            // connection. IsPersisted is read from this dashboard, not from the clone.
            foreach (ICubeConnectionInfo connection in dashboard.Connections) {
                var filters = filterProviders.SelectMany(provider => provider.FilterComponentsForCatalog(connection.DatabaseName)).ToList();
                var setList = DrillTargetHelper.GetSetsForConnectionAndPopulateSlicers(connection, filters, dashboard.GlobalSlicer.ResourceForWrite, IsPersisted, false).Sets;
                dashboard.GlobalFilters.ForConnection(connection).Sets.InsertRange(0, setList);
            }
            return dashboard;
        }

        #region IQueryPartContainer

        public IEnumerable<ConnectionQueryPart> ConnectionKeyedTopLevelQueryParts
        {
            get
            {
                // Enumerated lazily in this order: global filters, global slicer, cell filters,
                // cell slicers, then embedded cell resources that are query-part containers.
                return
                    GlobalFilters.ConnectionKeyedTopLevelQueryParts()
                        .Concat(GlobalSlicer.ResourceForWrite.ConnectionKeyedTopLevelQueryParts)
                        .Concat(CellFilters.SelectMany(f => f.ConnectionKeyedTopLevelQueryParts()))
                        .Concat(CellSlicers.SelectMany(s => s.ResourceForWrite.ConnectionKeyedTopLevelQueryParts))
                        .Concat(EmbeddedCellQueryPartContainers.SelectMany(qpc => qpc.ConnectionKeyedTopLevelQueryParts));
            }
        }

        #endregion

        #region SCHEMAREMAPPING
        public IEnumerable<IRemappableSchemaObject> GetSchemaObjects(ConnectionKey connectionKey,
            IRemappableSchemaObjectFactory schemaObjectFactory) {
            // Collects schema objects from the same sources as the query parts, in order: global
            // filters, cell filters, embedded cell containers, the global slicer, then cell
            // slicers.
            return CoreRemappableSchemaObjectGenerator
                .GetSchemaObjects(GlobalFilters.ConnectionKeyedTopLevelQueryParts(), connectionKey, schemaObjectFactory)
                .Concat(CellFilters
                    .SelectMany(
                        f =>
                            CoreRemappableSchemaObjectGenerator.GetSchemaObjects(
                                f.ConnectionKeyedTopLevelQueryParts(),
                                connectionKey,
                                schemaObjectFactory
                            )))
                .Concat(CoreRemappableSchemaObjectGenerator.GetSchemaObjects(
                    EmbeddedCellQueryPartContainers.SelectMany(qpc => qpc.ConnectionKeyedTopLevelQueryParts),
                    connectionKey,
                    schemaObjectFactory
                ))
                .Concat(GlobalSlicer.ResourceForWrite.GetSchemaObjects(connectionKey, schemaObjectFactory))
                .Concat(CellSlicers.SelectMany(s => s.ResourceForWrite.GetSchemaObjects(connectionKey, schemaObjectFactory)));
        }
        #endregion

        private IEnumerable<FilterCollection> CellFilters
        {
            // Cells with null filters are skipped.
            get { return CellInformation.Values.Select(c => c.Filters).NotNull(); }
        }

        private IEnumerable<ResourceReference<Slicer>> CellSlicers
        {
            // Cells without a slicer are skipped.
            get { return CellInformation.Values.Select(c => c.Slicers).NotNull(); }
        }

        private IEnumerable<IQueryPartContainer> EmbeddedCellQueryPartContainers
        {
            get
            {
                // Linked resources are excluded, as are embedded resources that are not query-part
                // containers.
                return (from cellInfo in CellInformation.Values
                        where cellInfo.ResourceReference != null && cellInfo.ResourceReference.ReferenceType == ResourceReferenceType.Embedded
                        select cellInfo.Resource).OfType<IQueryPartContainer>();
            }
        }

        #region IDimensionalityPopulationVisitor

        public void PopulateDimensionality(ICubeConnectionInfo cubeConnectionInfo, IDimensionalityCalculator dimensionalityCalculator) {
            // The global filters and the global slicer are always populated for the given
            // connection.
            GlobalFilters.PopulateDimensionality(cubeConnectionInfo);
            this.GlobalSlicer.ResourceForWrite.PopulateDimensionalityForConnections(cubeConnectionInfo);

            foreach (DashboardCellInfo cellInfo in this.CellInformation.Values.Where(c => c.ResourceReference != null)) {
                // Slicer or filter population occurs only when the cell's connection is the data source of this population
                var cellSourceContainer = cellInfo.Resource as IHasCubeConnections;
                // A cell's slicer and filters are populated only when its resource has a
                // connection equal to the given one. Embedded resources are visited whether or not
                // that test passes.
                if (cellSourceContainer != null &&
                    cellSourceContainer.Connections.Any(c => c.EqualsConnection(cubeConnectionInfo))) {
                    if (cellInfo.Slicers != null)
                        cellInfo.Slicers.ResourceForWrite.PopulateDimensionalityForConnections(cubeConnectionInfo);
                    if (cellInfo.Filters != null) cellInfo.Filters.PopulateDimensionality(cubeConnectionInfo);
                }

                // Visit all embedded resources
                if (cellInfo.ResourceReference.ReferenceType == ResourceReferenceType.Embedded) {
                    var container = cellInfo.Resource as IQueryPartContainer;
                    if (container != null) container.PopulateDimensionality(cubeConnectionInfo, dimensionalityCalculator);
                }
            }
        }

        #endregion

        public IEnumerable<IRemappableReference> RemappableReferences
        {
            get
            {
                // Gathers references from the same five sources as
                // ConnectionKeyedTopLevelQueryParts, but with the slicers placed last.
                return
                    GlobalFilters.ConnectionKeyedTopLevelQueryParts().GetQueryPartReferences()
                        .Concat(CellFilters.SelectMany(f => f.ConnectionKeyedTopLevelQueryParts().GetQueryPartReferences()))
                        .Concat(EmbeddedCellQueryPartContainers.SelectMany(qpc => qpc.ConnectionKeyedTopLevelQueryParts).GetQueryPartReferences())
                        .Concat(this.GlobalSlicer.ResourceForWrite.RemappableReferences)
                        .Concat(CellSlicers.SelectMany(s => s.ResourceForWrite.RemappableReferences));
            }
        }

        public IEnumerable<ConnectionKey> ConnectionKeys
        {
            get
            {
                // Keys come only from the filter sets, global first and then per cell. Duplicates
                // are not removed, and slicers contribute none.
                return GlobalFilters.FilterSets.Keys
                        .Concat(CellInformation.Values.Select(c => c.Filters).NotNull()
                            .SelectMany(f => f.FilterSets.Keys));
            }
        }

        public void UpdateConnectionCatalogs(ConnectionKey oldKey, ConnectionKey newKey)
        {
            // Rewrites oldKey to newKey in the global filter sets and in every non-null cell
            // filter collection. Slicers are not touched here.
            GlobalFilters.FilterSets.UpdateConnectionDictionary(oldKey, newKey);

            foreach (var e in CellInformation.Values)
            {
                if (e.Filters != null)
                {
                    e.Filters.FilterSets.UpdateConnectionDictionary(oldKey, newKey);
                }
            }
        }

        public IEnumerable<ResourceDiagnosis> DiagnoseForValidation(IQueryDiagnosisContainerFactory diagnosisContainerFactory)
        {

            // A missing cell resource is reported as dashboard content, while a missing linked
            // resource is reported as a drill target.
            var missingComponentIds = MissingResourceDiagnosis.Diagnose(
                CellInformation.Values.Select(ci => ci.ResourceReference).NotNull(),
                MissingResourceRelationship.DashboardContent);

            var missingLinkedResources = MissingResourceDiagnosis.Diagnose(
                CellInformation.Values.SelectMany(ci => ci.LinkedResources),
                MissingResourceRelationship.DrillTarget);

            // Connection diagnosis covers only accessible connections, checked against all
            // top-level query parts.
            return missingComponentIds
                .Concat<ResourceDiagnosis>(missingLinkedResources)
                .Concat(QueryDiagnosableHelper.DiagnoseConnections(this.AccessibleConnections, ConnectionKeyedTopLevelQueryParts));
        }

        [NotNull]
        public DashboardCellInfo GetCellInfo(Guid cellInstanceId) {
            // A missing or null entry yields DashboardCellInfo.Empty, so callers never receive
            // null.
            return CellInformation[cellInstanceId] ?? DashboardCellInfo.Empty;
        }

        public void OnExport() {
            // Before export, the captions of the connection keys are updated.
            this.UpdateConnectionKeyCaptions();
        }
    }
}
