using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Pelvazo.Attributes;
using GarmeFen.Core;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.Attributes;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Core.Security;
using GarmeFen.Core.Settings;
using GarmeFen.Core.Uniques;
using GarmeFen.Resources.CellSets.ExpandCollapses;
using GarmeFen.Resources.Charts;
using GarmeFen.Resources.DataSources;
using GarmeFen.Resources.MissingMembers.Replacers;
using GarmeFen.Resources.Printing;
using GarmeFen.Resources.Query;
using GarmeFen.Resources.Query.Filters;
using GarmeFen.Resources.Query.QueryBuilders;
using GarmeFen.Resources.RichTextObjects;
using GarmeFen.Resources.SchemaRemapping;
using GarmeFen.Resources.Shapes;
using GarmeFen.Resources.Slicers;
using GarmeFen.Resources.Themes;
using Pelvazo.CubeModel;
using Pelvazo.CubeModel.Factory;
using Pelvazo.Olap;
using Pelvazo.Olap.Query;
using Pelvazo.Query;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.Diagnosis;
using Pelvazo.Query.Filters;
using Pelvazo.Query.QueryParts;
using Pelvazo.Collections;
using Pelvazo.Collections.Trees;
using Pelvazo.Query.Connections;
using Pelvazo.Query.SchemaRemapping;
using Pelvazo.Query.UniqueRemapping;
using Pelvazo.Serialization;
using Pelvazo.Text;
using Pelvazo.XpressionGrid;
using Tuple = Pelvazo.Query.QueryParts.Tuple;
using AxisIndex = Pelvazo.CubeModel.AxisIndex;

namespace GarmeFen.Resources.CellSets
{
    /// <summary>
    /// The base class for formulaGrid resources
    /// </summary>
    [Serializable]
    [ResourceGranularity(ResourceGranularity.Object)]
    [DisplayTargets(DisplayTarget.SideMenu)]
    public abstract class CellSetResource : OlapResource, IQueryResource, IQueryPartContainer, ISchemaObjectContainer,
        IReferencesContainer, IHasCubeConnections, IPersistedObject, IHasPrintSettings, IPrintable, IThemeable,
        IHasTitle, IDiagnosable, IFilterable, IUsesConnectionKeys, INotifyOnExport
    {
        //--------------------- Interface -------------------------

        private static readonly NodeAddress rootAddress
            = new NodeAddress(new PelvazoTuple(new PelvazoMember("[7A80A1FC-7EDE-4007-974F-D72ACA715BA5]", String.Empty, 0)), false);

        private Dictionary<PelvazoTuple, bool> _sortHeaders;

        /// <summary>
        /// The analysis query behind this cell set.
        /// </summary>
        public abstract AnalysisQuery Query {get;}

        /// <summary>
        /// Returns a copy of this CellSetResource evaluator that can be extended
        /// by the consumer before evaluation.
        /// </summary>
        /// <returns>Copy of the evaluator.</returns>
        public abstract CellSetEvaluator CreateConcreteEvaluator();

        /// <summary>
        /// Starting hierarchies to expand the cellset by
        /// </summary>
        public List<SerializableUnknownTypeList<IExpansion>> Expansions { get; set; } = new List<SerializableUnknownTypeList<IExpansion>>();

        /// <summary>
        /// Starting hierarchies to collapse the cellset by
        /// </summary>
        public List<SerializableUnknownTypeList<IPelvazoMember>> CollapsedMembers { get; set; } = new List<SerializableUnknownTypeList<IPelvazoMember>>();

        /// <summary>
        /// Starting hierarchies to hide
        /// </summary>
        public List<SerializableUnknownTypeList<IPelvazoMember>> HiddenMembers { get; set; } = new List<SerializableUnknownTypeList<IPelvazoMember>>();

        /// <summary>
        /// Tuples to hide
        /// </summary>
        public List<List<PelvazoTuple>> HiddenTuples { get; set; } = new List<List<PelvazoTuple>>();

        /// <summary>
        /// Describes the current sort order for every sort epxression
        /// </summary>
        public List<List<SerializableKeyValuePair<PelvazoTuple, bool>>> OrderBy { get; set; } = new List<List<SerializableKeyValuePair<PelvazoTuple, bool>>>();

        /// <summary>
        /// Describes the order of the members for a cellset
        /// </summary>
        public List<NTree<PartialTupleTreeNodeInfo>> Positioning { get; set; } = new List<NTree<PartialTupleTreeNodeInfo>>();

        /// <summary>
        /// Describes whether pivot table slicers are display inline (true) or in box at the top (false)
        /// </summary>
        public bool ShowSlicersInline { get; set; } = true;

        /// <summary>
        /// Describes whether report is a drill through or drill down report
        /// </summary>
        public bool DefaultDetailReportDrillThrough { get; set; } = true;

        [NonSerialized]
        private ICellSetThemeSettings _themeSettings = new CellSetThemeSettings();

        /// <summary>
        /// Describes the pivot table appearance including metadata that has been turned on, cells that have
        /// been highlighted, cell that have been annotated, etc
        /// </summary>
        public PivotTableAppearanceSettings PivotTableAppearance { get; set; } = new PivotTableAppearanceSettings();

        /// <summary>
        /// Describes the settings for the chart displayed for the cell set 
        /// </summary>
        public ChartAppearanceSettings ChartAppearance { get; set; } = new ChartAppearanceSettings();

        /// <summary>
        /// The cell set print design
        /// </summary>
        public CellSetPrintDesign PrintDesign { get; set; } = new CellSetPrintDesign();

        /// <summary>
        /// The shapes attached to the cellset
        /// </summary>
        public ShapeFileMappingCollection Shapes { get; set; } = new ShapeFileMappingCollection();

        /// <summary>
        /// PrintSettings for the resource that will be applied when printed or exported to PDF
        /// </summary>
        public PrintOptions PrintSettings { get; set; } = new PrintOptions();

        ///<summary>
        /// Gets or sets the filters that apply to this cell set resource.
        ///</summary>
        public FilterCollection Filters { get; set; } = new FilterCollection();

        /// <summary>
        /// Gets or sets the Slicers that apply to this cell set resource.
        /// </summary>
        public ResourceReference<Slicer> SlicerResource { get; set; }
            = new ResourceReference<Slicer>(new Slicer());

        /// <summary>
        /// Sets a custom theme to be applied to the resource. 
        /// </summary>
        public ResourceReference<Theme> ResourceThemeResource { get; set; }
            = new ResourceReference<Theme>(new Theme());

        /// <summary>
        /// Keys describe the line of data that this numeric format will apply to. For
        /// a cellset flattened to report, the line of text is the literal address. For a
        /// pivot table, it is the header for on any axis the measure is on. Values are the
        /// actual formatting for that header/address.
        /// </summary>
        public SerializableDictionary<PelvazoTuple, NumberFormat> MeasureFormatting { get; set; }
            = new SerializableDictionary<PelvazoTuple, NumberFormat>();

        /// <summary>
        /// Serialized sizes of placeholders on this CellSet
        /// </summary>
        public SerializableDictionary<Guid, Int32> PlaceholderSizes { get; set; }
            = new SerializableDictionary<Guid, int>();

        /// <summary>
        /// /// Notes/Annotations displayed on the CellSet
        /// </summary>
        public SerializableDictionary<CellAddress, LocalizableString> CellAnnotations { get; set; }
            = new SerializableDictionary<CellAddress, LocalizableString>();

        public BiSerializableDictionary<IPelvazoMember, LocalizableString> MemberRenames { get; set; }
            = new BiSerializableDictionary<IPelvazoMember, LocalizableString>();

        public BiSerializableDictionary<IPelvazoHierarchy, LocalizableString> HierarchyRenames { get; set; }
            = new BiSerializableDictionary<IPelvazoHierarchy, LocalizableString>();

        /// <summary>
        /// Accessor for <see cref="Query.XpressionGrid.ConnectionInfo"/>
        /// such that clearing is also handled.
        /// Circumventing this will break stuff.
        /// </summary>
        [XmlIgnore]
        [CanBeNull]
        public override GarmeFen.Core.Resources.DataSources.ICubeConnectionInfo Connection
        {
            get => base.Connection;
            set
            {
                // Filter and slicer catalogs are re-keyed from the old connection key to the new
                // one before the connection is replaced. The old key can't be read after
                // base.Connection changes. This is skipped when either connection is null.
                if (Connection != null && value != null)
                {
                    UpdateConnectionCatalogs(Connection.Key(), value.Key());
                    Slicers.UpdateConnectionCatalogs(Connection.Key(), value.Key());
                }

                base.Connection = value;
            }
        }

        /// <summary>
        /// Indicates whether or not the consumer wants the implicit members to be broken off into a separate formulaGrid.
        /// </summary>
        public virtual bool BreakHierarchy { get; set; }

        protected override int LatestDeferredUpgradeVersion
        {
            get { return 7; }
        }

        /// <inheritdoc />
        public override void DeferredUpgrade()
        {
            // The upgrade runs only while the stored version is below 7, the latest upgrade
            // version.
            if (DeferredUpgradeVersion < LatestDeferredUpgradeVersion)
            {
                BackwardsCompatibility.CellSetResourceBackwardsCompatibility.DeferredUpgrade(this);
            }
        }

        public ResourceReference<RichTextObject> Title { get; set; }

        [XmlIgnore]
        public virtual IEnumerable<IShapeFileMapping> ShapeMappings
        {
            get { return Shapes.ToList(); }
        }

        public Theme ResourceTheme
        {
            get { return ResourceThemeResource.ResourceForWrite; }
        }

        ///<summary>
        /// Gets or sets the default number format.
        ///</summary>
        public NumberFormat DefaultNumberFormat { get; set; }

        public virtual ICellSetThemeSettings CellSetThemeSettings
            => _themeSettings;

        public AggregatePosition AggregatePosition { get; set; }

        public AxisIndex MajorAxis
        {
            get
            {
                //if there is a formulaGrid with measures on it it, its the major, otherwise if there are no dimensions in the axis, assume its the major, otherwise assume 0;
                int majorAxisIndex = Query.Axes.IndexOf(a => a.Dimensionality.Contains("[Measures]"));
                if (majorAxisIndex == -1)
                {
                    majorAxisIndex = Query.Axes.IndexOf(a => a.Dimensionality.Count == 0);
                }
                if (majorAxisIndex == -1)
                {
                    majorAxisIndex = 0;
                }

                if (ChartAppearance.SwapSeries)
                {
                    return
                        (AxisIndex) (1 - majorAxisIndex);
                }

                return
                    (AxisIndex) majorAxisIndex;
            }
        }

        public AxisIndex MinorAxis
        {
            get
            {
                // Always the other of the two axes: 0 becomes 1 and 1 becomes 0.
                return (AxisIndex) (1 - (int) MajorAxis);
            }
        }

        /// <summary>
        /// Removes any sorting that refers to members that are no longer in the formulaGrid
        /// </summary>
        public void CleanUpSorts()
        {
            // Requires EnsureLists to have created both axis lists. Sorts that point to a removed
            // query part, or that use a partial member reference, are dropped.
            OrderBy[0].RemoveAll(sort => IsInvalidSort(sort.Key));
            OrderBy[1].RemoveAll(sort => IsInvalidSort(sort.Key));
        }

        private bool IsInvalidSort(PelvazoTuple tuple)
        {
            // A QueryMember whose source part is no longer in the query can't be matched to
            // anything in the grid.
            bool hasUnmergableMembers = tuple.Members.OfType<QueryMember>().Any(qm => Query.FindQueryPart(qm.SourceQueryPartId) == null);
            bool hasPartialMemberReferences = tuple.Members.Where(m => !(m is QueryMember))
                                           .Any(m =>QueryPart.IsPelvazoMemberUniqueName(m.UniqueName));
            return
                hasUnmergableMembers
                ||
                hasPartialMemberReferences;
        }

        /// <summary>
        /// Removes any member properties that reference intrinsic member properties
        /// </summary>
        public void CleanUpMemberProperties()
        {
             // A member property is dropped if its level no longer exists. A non-intrinsic
             // property is also dropped if the cube no longer defines it.
             PivotTableAppearance.MemberProperties.RemoveWhere(mp =>
                      CubeDef.GetLevel(mp.LevelUniqueName) == null ||
                     (!mp.IsIntrinsicMemberProperty && CubeDef.GetMemberProperty(mp.LevelUniqueName, mp.PropertyName) == null));
        }

        public override void RefreshResourceContent()
        {
            base.RefreshResourceContent();
            this.Slicers.RefreshResourceContent();
        }

        public virtual ICellSetEvaluator CreateEvaluator()
        {
            return CreateConcreteEvaluator();
        }

        /// <summary>
        /// Called after the resource has deserialzed to do any extra set up
        /// </summary>
        public override void OnDeserialize()
        {
            base.OnDeserialize();
            // Old serialized data may hold fewer than two lists per axis. Everything below indexes
            // them by axis 0 and 1.
            EnsureLists();
            // Parent links aren't serialized, so they are rebuilt after loading.
            Positioning.ForEach(t => t.ResetParents());
            Slicers.Connection = null;
            // The filter providers are rebuilt in a fixed order: pass-through, then filters if the
            // switch is on, then the measure-group provider. This must stay in step with
            // ApplyDefaults.
            Slicers.FilterProviders.Clear();
            Slicers.FilterProviders.Add(new PassThroughFilterProvider(this));
            if (ResourceSwitch.SwapCellSetFiltersAndSlicers.Enabled)
            {
                Slicers.FilterProviders.Add(Filters);
            }
            Slicers.FilterProviders.Add(new CellSetResourceMeasureGroupFilterProvider(this));
            Query.Axes.ForEach(a => a.CleanUpSubtotalExpandsCollapses());
        }

        /// <summary>
        /// Applies a set of default settings for new CellSets. This isn't
        /// the constructor because it has to take a provider.
        /// </summary>
        /// <param name="userProfile">Profile of the user for whom to create.</param>
        public override void ApplyDefaults(IOrganizationScopedProfile userProfile, object args)
        {
            base.ApplyDefaults(userProfile, args);
            
            CellSetProperties cellSetProperties;
            if (args is Dictionary<string, string>)
            {
                cellSetProperties = CellSetPropertiesFromDictionary((Dictionary<string, string>)args);
            }
            else
            {
                cellSetProperties = args as CellSetProperties;
            }

            // Columns must be added first, then rows, so that axis index 0 is columns and 1 is
            // rows, matching AxisIndex.
            Query.Axes.Add(new Axis(AxisEnum.Columns));

            Query.Axes.Add(new Axis(AxisEnum.Rows));

            EnsureLists();
            
            this.Slicers.FilterProviders.Clear();
            this.Slicers.FilterProviders.Add(new PassThroughFilterProvider(this));
            if (ResourceSwitch.SwapCellSetFiltersAndSlicers.Enabled)
            {
                this.Slicers.FilterProviders.Add(Filters);
            }
            this.Slicers.FilterProviders.Add(new CellSetResourceMeasureGroupFilterProvider(this));
            PivotTableAppearance.HorizontalPageSize = (int) ApplicationSettings.Current.DefaultHorizontalPageSize;
            PivotTableAppearance.VerticalPageSize = (int)ApplicationSettings.Current.DefaultVerticalPageSize;
            // With no properties, the chart is hidden and the pivot table is shown.
            DisplayChart = cellSetProperties != null && cellSetProperties.DisplayChart;
            DisplayPivotTable = cellSetProperties == null || cellSetProperties.DisplayPivotTable;
            ThemeHelper.DefaultTheme?.StackOnto(LocalTheme);
        }

        public void EnsureLists()
        {
            // Every per-axis collection is padded to exactly two entries, one per axis. Existing
            // entries are never trimmed.
            while (Expansions.Count < 2)
            {
                Expansions.Add(new SerializableUnknownTypeList<IExpansion>());
            }

            while (CollapsedMembers.Count < 2)
            {
                CollapsedMembers.Add(new SerializableUnknownTypeList<IPelvazoMember>());
            }

            while (HiddenMembers.Count < 2)
            {
                HiddenMembers.Add(new SerializableUnknownTypeList<IPelvazoMember>());
            }

            while (HiddenTuples.Count < 2)
            {
                HiddenTuples.Add(new List<PelvazoTuple>());
            }

            while (OrderBy.Count < 2)
            {
                OrderBy.Add(new List<SerializableKeyValuePair<PelvazoTuple, bool>>());
            }

            while (Positioning.Count < 2)
            {
                Positioning.Add(new NTree<PartialTupleTreeNodeInfo>());
            }
        }

        /// <summary>
        /// Needed for MDX generation
        /// </summary>
        public MdxQuery BaseQuery
        {
            get { return Query; }
        }

        protected override object CreateNewExtendedResourceProperties()
        {
            return new CellSetProperties();
        }

        protected override void OnLoad(IInsecureResourceService insecureResourceService)
        {
            base.OnLoad(insecureResourceService);
            Slicers.CleanUp(Connection.ToEnumerable());
        }

        public IEnumerable<ConnectionQueryPart> ConnectionKeyedTopLevelQueryParts
        {
            get
            {
                return Filters.ConnectionKeyedTopLevelQueryParts()
                    .Concat(Slicers.ConnectionKeyedTopLevelQueryParts)
                    .Concat(ConnectionQueryPart.CreateMany(Connection.Key(), Query.QueryParts));
            }
        }

        public virtual IEnumerable<IRemappableSchemaObject> GetSchemaObjects(ConnectionKey connectionKey, IRemappableSchemaObjectFactory schemaObjectFactory)
        {
            // Query schema objects belong only to the resource's own connection; any other key
            // gets only the filter and slicer schema objects.
            if (!connectionKey.Equals(Connection.Key()))
            {
                return Filters.ConnectionKeyedTopLevelQueryParts()
                    .GetSchemaObjects(connectionKey, schemaObjectFactory)
                    .Concat(Slicers.GetSchemaObjects(connectionKey, schemaObjectFactory));
            }

            return
                (from axis in Query.QueryParts
                        .GetSchemaObjects(schemaObjectFactory)
                select axis)
                .Concat(GetNonQuerySchemaObjects())
                .Concat(Filters.ConnectionKeyedTopLevelQueryParts()
                     .GetSchemaObjects(connectionKey, schemaObjectFactory))
                .Concat(Slicers.GetSchemaObjects(connectionKey, schemaObjectFactory));
        }

        private IEnumerable<IRemappableSchemaObject> GetNonQuerySchemaObjects()
        {
            return
                (from axis
                        in
                        PivotTableAppearance.GetSchemaObjects().Concat(ChartAppearance.GetSchemaObjects()).Concat(Query.Axes.SelectMany(axis => axis.GetNonQuerySchemaObjects()))
                        .Concat(Expansions.SelectMany(l => l.GetSchemaObjects(SchemaObjectUsages.TuplePart)))
                        .Concat(CollapsedMembers.SelectMany(l => l.GetSchemaObjects(SchemaObjectUsages.TuplePart)))
                        .Concat(HiddenMembers.SelectMany(l => l.GetSchemaObjects(SchemaObjectUsages.Hiding)))
                        .Concat(HiddenTuples.SelectMany(l => l.GetSchemaObjects(SchemaObjectUsages.Hiding)))
                        .Concat(OrderBy.SelectMany(l => l.GetSchemaObjects(SchemaObjectUsages.TuplePart)))
                        .Concat(Positioning.SelectMany(l => l.GetSchemaObjects(SchemaObjectUsages.TuplePart)))
                        .Concat(MeasureFormatting.GetSchemaObjects(SchemaObjectUsages.TuplePart, ElementReplacer.KeepExisting<NumberFormat>))
                        .Concat(MemberRenames.GetSchemaObjects(SchemaObjectUsages.TuplePart, ElementReplacer.KeepExisting<LocalizableString>))
                        .Concat(HierarchyRenames.GetSchemaObjects(SchemaObjectUsages.TuplePart, ElementReplacer.KeepExisting<LocalizableString>))
                        .Concat(CellAnnotations.GetSchemaObjects(SchemaObjectUsages.TuplePart, ElementReplacer.KeepExisting<LocalizableString>))
                    select axis);
        }

        /// <summary>
        /// Returns identifiers from the resource that can be remapped.
        /// </summary>
        /// <returns>Sequence of references.</returns>
        public IEnumerable<IRemappableReference> RemappableReferences
        {
            get 
            { 
                IEnumerable<IRemappableReference> result = Query.QueryParts.GetQueryPartReferences()
                    .Concat(GetNonQueryIdentifiers())
                    .Concat(Slicers.RemappableReferences);
                return result;
            }
        }

        private IEnumerable<IRemappableReference> GetNonQueryIdentifiers()
        {
            return
                (from axis
                        in
                        PivotTableAppearance.GetQueryPartReferences().Concat(ChartAppearance.GetQueryPartReferences()).Concat(Query.Axes.SelectMany(axis => axis.GetQueryPartReferences()))
                        .Concat(Expansions.SelectMany(l => l.GetQueryPartReferences()))
                        .Concat(CollapsedMembers.SelectMany(l => l.GetQueryPartReferences()))
                        .Concat(HiddenMembers.SelectMany(l => l.GetQueryPartReferences()))
                        .Concat(HiddenTuples.SelectMany(l => l.GetQueryPartReferences()))
                        .Concat(OrderBy.SelectMany(l => l.GetQueryPartReferences()))
                        .Concat(Positioning.SelectMany(l => l.GetQueryPartReferences()))
                        .Concat(MeasureFormatting.GetQueryPartReferences(ElementReplacer.KeepExisting<NumberFormat>))
                        .Concat(MemberRenames.GetQueryPartReferences(ElementReplacer.KeepExisting<LocalizableString>))
                        .Concat(CellAnnotations.GetQueryPartReferences(ElementReplacer.KeepExisting<LocalizableString>))
                    select axis);
        }

        /// <summary>
        /// Propagates dimensionality changes through the entire resource
        /// </summary>
        /// <param name="cubeConnectionInfo">ICubeConnectionInfo for connection to correct cube.</param>
        /// <param name="dimensionalityCalculator">The dimensionality calculator to use.</param>
        public void PopulateDimensionality(ICubeConnectionInfo cubeConnectionInfo, IDimensionalityCalculator dimensionalityCalculator)
        {
            Filters.PopulateDimensionality(cubeConnectionInfo);
            Slicers.PopulateDimensionalityForConnections(cubeConnectionInfo);
            Query.RefreshDimensionality(new DimensionalityCalculator(cubeConnectionInfo, Query));
        }

        ///<summary>
        /// Gets or sets the Slicers that apply to this cell set resource.
        ///</summary>
        /// <value>
        /// Important:
        /// We have decided that this will only apply the "default action" of the
        /// report properties.
        /// 
        /// Slicers should be set on the client side OR by pulling the objects
        /// like this. Be sure to call either PersistChanges or the API equivalent
        /// to save.
        /// </value>
        public Slicer Slicers
        {
            get
            {
                return SlicerResource.ResourceForWrite;
            }
        }

        public virtual ICubeDefinition CubeDef
        {
            get
            {
                return CubeDefinitionFactory.GetCubeDef(Connection);
            }
        }

        [XmlIgnore]
        public bool DisplayChart
        {
            get => ((CellSetProperties)Properties.ExtendedProperties.Value).DisplayChart;
            set => ((CellSetProperties)Properties.ExtendedProperties.Value).DisplayChart = value;
        }

        [XmlIgnore]
        public bool DisplayPivotTable
        {
            get => ((CellSetProperties)Properties.ExtendedProperties.Value).DisplayPivotTable;
            set => ((CellSetProperties)Properties.ExtendedProperties.Value).DisplayPivotTable = value;
        }

        public void ExpandCollapseLevel(IPelvazoMember member, bool expand)
        {
            IPelvazoLevel level = GetLevel(member);
            ExpandCollapseLevel(level, expand);
        }

        public void ExpandCollapseLevel(IPelvazoLevel level, bool expand)
        {
            if (expand)
            {
                new LevelExpander(this, level).Expand();
            }
            else
            {
                CreateLevelCollapser(level).Collapse();
            }
        }

        private LevelCollapser CreateLevelCollapser(IPelvazoLevel level)
        {
            return new LevelCollapser(this, level);
        }

        public bool LevelHasExpansions(IPelvazoMember member)
        {
            IPelvazoLevel level = GetLevel(member);
            return CreateLevelCollapser(level).LevelHasExpansions;
        }

        private IPelvazoLevel GetLevel(IPelvazoMember member)
        {
            return CubeDef.GetLevelForMember(member);
        }

        public void Expand(IPelvazoTuple tuple)
        {
            new CellSetExpandCollapse(CubeDef, this, PersistenceSettings.Manager).Expand(tuple);
        }

        public void Collapse(IPelvazoTuple tuple)
        {
            new CellSetExpandCollapse(CubeDef, this, PersistenceSettings.Manager).Collapse(tuple);
        }

        /// <summary>
        /// Removes any lingering expand/collapses or hiding from the cellset. Useful when
        /// switching to a pivot table view from another view.
        /// </summary>
        public void CleanViewQuery()
        {
            new ExpandCollapseCleaner(this, AxisIndex.XAxis).RemoveExpandsCollapses();
            new ExpandCollapseCleaner(this, AxisIndex.YAxis).RemoveExpandsCollapses();

            HiddenMembers.ForEach(axis => axis.Clear());
            HiddenTuples.ForEach(axis => axis.Clear());
            Query.Axes.ForEach(axis =>
            {
                axis.ExpandsList.Clear();
                axis.CollapsesList.Clear();
                axis.CollapsedHierarchies.Clear();
                axis.SubtotalSuppressHierarchies.Clear();
            });
        }

        public void HideMember(string uniqueName, AxisIndex axisIndex)
        {
            // The duplicate marker is removed first so hiding and unhiding match the same unique
            // name.
            uniqueName = AbstractPelvazoCellSetFactory.StripDuplicateMarker(uniqueName);

            // Expand and collapse entries for the member are cleared before it is hidden.
            new ExpandCollapseCleaner(this, axisIndex).RemoveFromExpandCollapses(uniqueName);

            HiddenMembers[(int)axisIndex].Add(CubeDef.GetMember(uniqueName));
        }

        public void UnhideMember(string uniqueName, AxisIndex axisIndex)
        {
            uniqueName = AbstractPelvazoCellSetFactory.StripDuplicateMarker(uniqueName);
            var member = HiddenMembers[(int)axisIndex].FirstOrDefault(m => m.UniqueName == uniqueName);
            if (member != null)
            {
                HiddenMembers[(int)axisIndex].Remove(member);
            }
        }

        public void HideTuple(PelvazoTuple tuple, AxisIndex axisIndex)
        {
            HiddenTuples[(int)axisIndex].Add(tuple);
        }

        public void UnhideTuple(IPelvazoTuple tuple, AxisIndex axisIndex)
        {
            // Every equal tuple is removed, so a tuple hidden twice is fully unhidden.
            HiddenTuples[(int)axisIndex].RemoveAll(t => t.Equals(tuple));
        }

        protected internal static Tuple CreateQueryTupleFromPelvazoTuple(PelvazoTuple pelvazoTuple, MdxQuery query)
        {
            return
                new Tuple(
                    pelvazoTuple.Members
                        .Select(m => CreateSetComponentFromIPelvazoMember(m, query))
                );
        }

        private static ISetComponent CreateSetComponentFromIPelvazoMember(IPelvazoMember member, MdxQuery query)
        {
            var queryMember = member as QueryMember;
            if (queryMember != null)
            {
                // A query member becomes a reference to its source part when that part can be
                // resolved. Otherwise it falls back to a plain member built from its unique name.
                var setComponentFromQueryMember = CreateSetComponentFromQueryMember(query.FindQueryPart(queryMember.SourceQueryPartId), member, query);
                if (setComponentFromQueryMember != null)
                {
                    return setComponentFromQueryMember;
                }
            }
            return new Member(member.UniqueName, member.Hierarchy);
        }

        private static ISetComponent CreateSetComponentFromQueryMember(IQueryPart queryPart, IPelvazoMember memberInfo, MdxQuery query)
        {
            if (queryPart == null)
            {
                return null;
            }
            var instance = queryPart as TypedTemplateInstance;
            if(instance != null && QueryPart.IsSummaryTemplate(instance))
            {
                return new SummaryReferenceMember(instance, memberInfo.Hierarchy);
            }
            // A numeric template instance is replaced by the first entry of its ancestry in the
            // query.
            var setComponent = queryPart as ISetComponent 
                               ?? (queryPart is NumericTemplateInstance
                                   ? query.GetAncestry(queryPart.Guid).First() as ISetComponent
                                   : null);
            if (setComponent == null)
            {
                return null;
            }

            return
                new ReferenceMember(setComponent);
        }

        public void ToggleSubtotalsOnHierarchy(string hierarchy)
        {
            // Single() throws unless exactly one axis contains the hierarchy.
            var targetAxis = Query.Axes.Single(a => a.Dimensionality.Contains(hierarchy));
            // This toggles: a suppressed hierarchy is unsuppressed, and an unsuppressed one is
            // added to the suppression list.
            if (targetAxis.SubtotalSuppressHierarchies.Contains(PelvazoHierarchy.Key(hierarchy)))
            {
                targetAxis.SubtotalSuppressHierarchies.Remove(PelvazoHierarchy.Key(hierarchy));
            }
            else
            {
                targetAxis.SubtotalSuppressHierarchies.Add(CubeDef.GetHierarchy(hierarchy));
            }
        }

        public void ExpandAllSubtotalsOnHierarchy(string hierarchy)
        {
            var targetAxis = Query.Axes.Single(a => a.Dimensionality.Contains(hierarchy));
            targetAxis.CollapsedHierarchies.Remove(PelvazoHierarchy.Key(hierarchy));
            // These are the hierarchies placed before this one on the axis. Expand and collapse
            // entries with exactly that dimensionality are removed, and the call then recurses
            // onto the hierarchy just before, until the first is reached.
            IEnumerable<String> dimensionalityCoincidentWithCollapsedHierarchy = targetAxis.Dimensionality.TakeWhile(h => h != hierarchy);
            RemoveSubtotalExpandsCollapses(targetAxis, dimensionalityCoincidentWithCollapsedHierarchy);
            if (dimensionalityCoincidentWithCollapsedHierarchy.Any())
            {
                ExpandAllSubtotalsOnHierarchy(dimensionalityCoincidentWithCollapsedHierarchy.Last());
            }
        }

        public void CollapseAllSubtotalsOnHierarchy(string hierarchy)
        {
            var targetAxis = Query.Axes.Single(a => a.Dimensionality.Contains(hierarchy));
            // The hierarchy is added only if it isn't there yet, so it never appears twice.
            if (!targetAxis.CollapsedHierarchies.Any(h => h.UniqueName == hierarchy))
            {
                targetAxis.CollapsedHierarchies.Add(CubeDef.GetHierarchy(hierarchy));
            }

            IEnumerable<String> dimensionalityCoincidentWithCollapsedHierarchy = targetAxis.Dimensionality.TakeWhile(h => h != hierarchy);
            RemoveSubtotalExpandsCollapses(targetAxis, dimensionalityCoincidentWithCollapsedHierarchy);
        }

        private static void RemoveSubtotalExpandsCollapses(Axis axis, IEnumerable<string> dimensionality)
        {
            axis.CollapsesList.RemoveAll(c => c.Dimensionality.AreEqual(dimensionality));
            axis.ExpandsList.RemoveAll(c => c.Dimensionality.AreEqual(dimensionality));
        }
        
        /// <summary>
        /// Reorders the nodes in the position tree.
        /// </summary>
        /// <param name="movedNode">
        /// Node, which should be moved
        /// </param>
        /// <param name="destinationNode">
        /// Node, <paramref name="movedNode"/> will be moved to.</param>
        /// <param name="axis">Axis, on which the sort is done.</param>
        /// <param name="onRight">True if the moved member should be sorted to
        /// the right of <param name="destinationNode"/>.</param>
        /// <param name="pageStart">
        /// Zero-based index, where the page for which this sort should be added as
        /// a partially ordered claim begins. In other words, pageStart + zeroBasedSortPageIndex +
        /// 1 = X, where X is the starting index for the claim.
        /// </param>
        public void ReorderMember(NTreeNode<PartialTupleTreeNodeInfo> movedNode,
            NTreeNode<PartialTupleTreeNodeInfo> destinationNode, AxisIndex axis, Boolean onRight, int pageStart)
        {
            // A node may only move among its own siblings. Both nodes must be in the same tree and
            // share the nearest ancestor that has a member, otherwise the move is rejected.
            if (destinationNode.OwnerTree != movedNode.OwnerTree ||
                !GetParentAddress(destinationNode).Equals(GetParentAddress(movedNode)))
            {
                throw new CellSetException("Attempted to move node away from its parent");
            }
            // A custom member order is ignored while a sort is active on this axis, so reordering
            // is refused until that axis's sorts are removed.
            if (HasSortOnAxis(axis))
            {
                throw new CannotReorderMemberWhileSortedException();
            }
            // The claim holds the destination node's ancestors and all its siblings, marked as
            // ordered. Merging it onto Positioning records the new sibling order.
            var orderClaim = CloneSiblingsAndAncestors(destinationNode, pageStart);
            NTreeNode<PartialTupleTreeNodeInfo> movedNodeFromClaim = orderClaim.LeafNodesOnly
                .FirstOrDefault(n => n.NodeValue.Equals(movedNode.NodeValue)) ??
                                                                     new NTreeNode<PartialTupleTreeNodeInfo>(movedNode.NodeValue);
            // create a copy of the moved node if it's not found on the claim (if the moved node is hidden on the page)
            
            // orderClaim.LeafNodesOnly is guaranteed to have at least one node, because destinationNode was cloned onto it already
            NTreeNode<PartialTupleTreeNodeInfo> parentOfMovedNode = movedNodeFromClaim.Parent ?? orderClaim.LeafNodesOnly.First().Parent;
            // First() throws if the destination node isn't among the children of the moved node's
            // parent in the claim.
            NTreeNode<PartialTupleTreeNodeInfo> destinationNodeFromClaim = parentOfMovedNode.Children
                    .First(n => n.NodeValue.Equals(destinationNode.NodeValue));

            parentOfMovedNode.RemoveChild(movedNodeFromClaim);
            // The moved node is removed before the insert, so SiblingIndex is read after removal.
            // onRight places it just after the destination node; otherwise it takes the
            // destination's slot and pushes the destination right.
            parentOfMovedNode.InsertChild(destinationNodeFromClaim.SiblingIndex + (onRight ? 1 : 0), movedNodeFromClaim);

            // The claim is merged into the positioning tree of the axis being reordered only.
            ModelMerge.MergeOnto(orderClaim, Positioning[(int) axis], true, true, true, true, true);
        }

        private Boolean HasSortOnAxis(AxisIndex axis)
        {
            return OrderBy[(int) axis].Any();
        }

        public static NodeAddress GetParentAddress(NTreeNode<PartialTupleTreeNodeInfo> node)
        {
            var parentNode = node.Parents().FirstOrDefault(n => n.HasMember());
            return parentNode != null ? parentNode.NodeValue.Address : rootAddress;
        }

        // this method clones all ancestors and siblings of the param node, skipping the ancestors that have
        // null members, and sets the new nodes IsOrdered flag to true
        private static NTree<PartialTupleTreeNodeInfo> CloneSiblingsAndAncestors(NTreeNode<PartialTupleTreeNodeInfo> node, int pageStart)
        {
            // The page offset is added to the destination node's first leaf index to turn it into
            // an absolute index. Example: leaf index 3 with pageStart 40 gives 43.
            Int32 firstLeafIndex = node.LeafNodesOnly().First().LevelIndex + pageStart;
            var resultTree = new NTree<PartialTupleTreeNodeInfo>();
            NTreeNode<PartialTupleTreeNodeInfo> nodeToAddTo = resultTree.Root;
            // Ancestors with a null value are skipped. Reverse puts them root-first, so the clones
            // nest from the top down.
            IEnumerable<NTreeNode<PartialTupleTreeNodeInfo>> nonBlankParents =
                node.Parents()
                    .Where(n => n.NodeValue != null)
                    .Reverse();
            foreach (var nonBlankParent in nonBlankParents)
            {
                var clonedNode = new NTreeNode<PartialTupleTreeNodeInfo>(nonBlankParent.NodeValue);
                clonedNode.NodeValue.FirstLeafIndex = firstLeafIndex;
                nodeToAddTo.AddChild(clonedNode);
                nodeToAddTo = clonedNode;
            }
            // Siblings are deduplicated by member, so a member repeated on the page becomes one
            // ordered claim. Each clone's FirstLeafIndex advances by the leaf count of the sibling
            // before it. Example: if 43 is the start and the first sibling has 2 leaves, the next
            // sibling starts at 45.
            nodeToAddTo.AddChildren(node.Parent.Children.DistinctBy(n => n.NodeValue.Member).Select(n =>
            {
                var clone = new NTreeNode<PartialTupleTreeNodeInfo>(n.NodeValue);
                clone.NodeValue.IsOrdered = true;
                clone.NodeValue.FirstLeafIndex = firstLeafIndex;
                firstLeafIndex += n.GetCountOfLeafNodesBelowMe();
                return clone;
            }));
            return resultTree;
        }

        /// <summary>
        /// Returns the existing format for the given header node. Returns null iff no format exists.
        /// </summary>
        [CanBeNull]
        public NumberFormat FindExistingNumberFormatting(NTreeNode<PartialTupleTreeNodeInfo> headerNode, bool createNewFormat = false)
        {
            NumberFormat result;

            // An exact match on the header's tuple wins over anything inherited. That stored
            // format is returned as is, not cloned, so callers that change it must clone it first.
            if (MeasureFormatting.TryGetValue(headerNode.NodeValue.Address.Tuple, out result))
            {
                // Existing formatting found on exact node
                return result;
            }

            // Walks up the ancestors, skipping ones with a null value, to the nearest one that has
            // a format cached on the node or stored in MeasureFormatting.
            NTreeNode<PartialTupleTreeNodeInfo> nearestParentWithFormatting =
                headerNode
                    .Parents()
                    .Where(n => n.NodeValue != null)
                    .FirstOrDefault(n => n.NodeValue.NumberFormat != null || MeasureFormatting.ContainsKey(n.NodeValue.Address.Tuple));
            
            if (nearestParentWithFormatting != null)
            {
                // Existing formatting found on a parent node

                NumberFormat numberFormat = nearestParentWithFormatting.NodeValue.NumberFormat
                    ?? MeasureFormatting[nearestParentWithFormatting.NodeValue.Address.Tuple];
                
                // The inherited format is cached on that ancestor node, and a clone is handed back
                // so the caller can't change the shared instance.
                nearestParentWithFormatting.NodeValue.NumberFormat = numberFormat;
                
                return (NumberFormat) numberFormat.Clone();
            }

            // With no format anywhere, createNewFormat chooses between the grid default (or a new
            // blank format) and null. Callers that clone the result must pass true.
            return createNewFormat
                ? DefaultNumberFormat ?? new NumberFormat()
                : null;
        }

        /// <summary>
        /// Sets custom number formatting at the specified header node and all its
        /// ancestors. Message centralized here for later consumption by GridView.
        /// </summary>
        /// <param name="headerNode">Header node with formatting.</param>
        /// <param name="format">
        /// Format string to convert into a NumberFormat. If null, looks up the nearest format
        /// for the header node.
        /// </param>
        public void SetNumberFormatting(
            NTreeNode<PartialTupleTreeNodeInfo> headerNode, 
            string format)
        {
            NumberFormat currentFormat = FindExistingNumberFormatting(headerNode, true);

            if (IsCustomFormatSelected(format))
            {
                // When "Custom" is chosen, an existing custom format's own string is kept.
                // Otherwise the cube's default string for that header is used as the starting
                // point.
                format =
                    currentFormat != null && currentFormat.FormatType == NumberFormatType.Custom
                        ? currentFormat.FormatStringForCustom
                        : DefaultFormatStringFromCube(headerNode);
            }

            // A null format falls back to the default format's custom string, then to an empty
            // string.
            NumberFormat parsedFormat = NumberFormat.ParseNumberFormat(format ?? DefaultNumberFormat?.FormatStringForCustom ?? "");
            if (DefaultNumberFormat != null)
            {
                // A header whose format matches the grid default loses its per-header entry, so it
                // inherits the default. For custom types the custom strings must also be equal.
                if (DefaultNumberFormat.FormatType != NumberFormatType.Custom
                        ? parsedFormat.FormatType == DefaultNumberFormat.FormatType 
                        : parsedFormat.FormatType == NumberFormatType.Custom
                          && parsedFormat.CustomFormat == DefaultNumberFormat.CustomFormat)
                {
                    MeasureFormatting.Remove(headerNode.NodeValue.Address.Tuple);
                }
                else
                {
                    if (currentFormat == null)
                    {
                        currentFormat = new NumberFormat();
                    }

                    // Display units are kept only if the new format type supports them. Decimals,
                    // currency and red negatives are carried over from the current format.
                    parsedFormat.DisplayUnits = DisplayUnit.NumberFormatSupportsDisplayUnits(new NumberFormatType?(parsedFormat.FormatType))
                        ? currentFormat.DisplayUnits
                        : DisplayUnitType.None;
                    parsedFormat.NumberDecimalDigits = currentFormat.NumberDecimalDigits;
                    parsedFormat.CurrencySymbol = currentFormat.CurrencySymbol;
                    parsedFormat.HasRedNegatives = currentFormat.HasRedNegatives;
                    MeasureFormatting[headerNode.NodeValue.Address.Tuple] = parsedFormat;
                }
            }
            else
            {
                if (currentFormat == null)
                {
                    currentFormat = new NumberFormat();
                }

                parsedFormat.DisplayUnits = DisplayUnit.NumberFormatSupportsDisplayUnits(new NumberFormatType?(parsedFormat.FormatType))
                    ? currentFormat.DisplayUnits
                    : DisplayUnitType.None;
                parsedFormat.NumberDecimalDigits = currentFormat.NumberDecimalDigits;
                parsedFormat.CurrencySymbol = currentFormat.CurrencySymbol;
                parsedFormat.HasRedNegatives = currentFormat.HasRedNegatives;
                MeasureFormatting[headerNode.NodeValue.Address.Tuple] = parsedFormat;
            }
            
            // Apply to ancestry until non-aggregate is hit.
            while (headerNode.IsAggregate())
            {
                headerNode = headerNode.Parent;
            }
        }

        public void ClearNumberFormatting(NTreeNode<PartialTupleTreeNodeInfo> headerNode)
        {
            MeasureFormatting.Remove(headerNode.NodeValue.Address.Tuple);

            // Apply to ancestry until non-aggregate is hit.
            while (headerNode.IsAggregate())
            {
                headerNode = headerNode.Parent;
            }
        }

        /// <summary>
        /// Sets the default custom number formatting for the formulaGrid. Message centralized
        /// here for later consumption by GridView.
        /// </summary>
        /// <param name="format">
        /// Format string to convert into a NumberFormat. If null, format is cleared.
        /// </param>
        public void SetNumberFormatting(string format)
        {
            if (IsCustomFormatSelected(format))
            {
                // With no default, or a custom default, "Custom" starts from the cube's default
                // measure format. Otherwise it starts from the default format's own custom string.
                format = DefaultNumberFormat == null || DefaultNumberFormat.FormatType == NumberFormatType.Custom
                    ? MdxFormatString.ToNumberFormat(CubeDef.DefaultMeasure?.DefaultFormat ?? string.Empty)
                                     .FormatStringForCustom
                    : DefaultNumberFormat.FormatStringForCustom;
            }

            NumberFormat parsedFormat = NumberFormat.ParseNumberFormat(format);
            if (DefaultNumberFormat == null)
            {
                DefaultNumberFormat = parsedFormat;
            }
            else
            {
                // An existing default keeps its decimals, currency and other settings; only the
                // type and custom pattern are replaced.
                DefaultNumberFormat.FormatType = parsedFormat.FormatType;
                DefaultNumberFormat.CustomFormat = parsedFormat.CustomFormat;
            }
        }

        private static bool IsCustomFormatSelected(string format)
        {
            return
                CoreSwitch.SectionsForNumberFormatting.Enabled &&
                format == "Custom";
        }

        [CanBeNull]
        private string DefaultFormatStringFromCube(NTreeNode<PartialTupleTreeNodeInfo> headerNode)
        {
            string defaultFormatString = null;

            if (headerNode.NodeValue.Member.IsMeasure())
            {
                IPelvazoMeasure pelvazoMeasure = CubeDef.GetMeasure(headerNode.NodeValue.Member.UniqueName);
                defaultFormatString = pelvazoMeasure?.DefaultFormat;
            }
            else if (headerNode.NodeValue.Member is PelvazoCalculatedMemberInstanceMember pelvazoCalculatedMemberInstanceMember)
            {
                var calculatedMemberResource = pelvazoCalculatedMemberInstanceMember.CalculatedMember.ResourceForRead;
                var numberFormat = calculatedMemberResource?.NumberFormat;
                // A calculated member's format counts only when its type is not the enum's default
                // value.
                defaultFormatString = numberFormat != null && numberFormat.FormatType != default(NumberFormatType) ? numberFormat.FormatString : null;
            }

            //If you can't find format any other way, use the default measure
            if (defaultFormatString == null)
            {
                defaultFormatString = CubeDef.DefaultMeasure?.DefaultFormat;
            }
            // An empty string goes through the same conversion when no format string is found.
            return MdxFormatString.ToNumberFormat(defaultFormatString ?? string.Empty).FormatStringForCustom;
        }

        /// <summary>
        /// Clears any custom number formatting.
        /// </summary>
        public void ClearAllNumberFormatting()
        {
            DefaultNumberFormat = null;
            MeasureFormatting.Clear();
        }

        /// <summary>
        /// Sets custom number number of decimals at the specified header node and
        /// all its ancestors. Message centralized here for later consumption by GridView.
        /// </summary>
        /// <param name="headerNode">Header node with formatting.</param>
        /// <param name="numberDecimals">Number of decimals.</param>
        public void SetNumberDecimals(
            NTreeNode<PartialTupleTreeNodeInfo> headerNode, 
            int numberDecimals)
        {
            NumberFormat format = FindExistingNumberFormatting(headerNode, true);
            // The result is cloned before changing it, because an exact-match result is the stored
            // instance.
            format = (NumberFormat) format.Clone();
            format.NumberDecimalDigits = numberDecimals;
            MeasureFormatting[headerNode.NodeValue.Address.Tuple] = format;
            
            // Apply to ancestry until non-aggregate is hit.
            while (headerNode.IsAggregate())
            {
                headerNode = headerNode.Parent;
            }
        }

        /// <summary>
        /// Sets the default custom number number of decimals for this formulaGrid. 
        /// Message centralized here for later consumption by GridView.
        /// </summary>
        /// <param name="numberDecimals">Number of decimals.</param>
        public void SetNumberDecimals(int numberDecimals)
        {
            if (DefaultNumberFormat == null)
            {
                DefaultNumberFormat = new NumberFormat();
            }

            DefaultNumberFormat.NumberDecimalDigits = numberDecimals;
        }

        /// <summary>
        /// Sets custom number currency symbol at the specified header node and
        /// all its ancestors. Message centralized here for later consumption by GridView.
        /// </summary>
        /// <param name="headerNode">Header node with formatting.</param>
        /// <param name="currencySymbol">Currency symbol.</param>
        public void SetCurrencySymbol(
            NTreeNode<PartialTupleTreeNodeInfo> headerNode, 
            string currencySymbol)
        {
            NumberFormat format = FindExistingNumberFormatting(headerNode, true);
            format = (NumberFormat) format.Clone();
            format.CurrencySymbol = currencySymbol;
            MeasureFormatting[headerNode.NodeValue.Address.Tuple] = format;

            // Apply to ancestry until non-aggregate is hit.
            while (headerNode.IsAggregate())
            {
                headerNode = headerNode.Parent;
            }
        }

        /// <summary>
        /// Sets the default custom number currency symbol for this formulaGrid. Message
        /// centralized here for later consumption by GridView.
        /// </summary>
        /// <param name="currencySymbol">Currency symbol.</param>
        public void SetCurrencySymbol(string currencySymbol)
        {
            if (DefaultNumberFormat == null)
            {
                DefaultNumberFormat = new NumberFormat();
            }

            DefaultNumberFormat.CurrencySymbol = currencySymbol;
        }

        /// <summary>
        /// Sets custom number number of decimals at the specified header node and
        /// all its ancestors. Message centralized here for later consumption by GridView.
        /// </summary>
        /// <param name="headerNode">Header node with formatting.</param>
        /// <param name="format">Display units format.</param>
        public void SetDisplayUnits(
            NTreeNode<PartialTupleTreeNodeInfo> headerNode, 
            string format)
        {
            DisplayUnitType displayUnits = NumberFormat.ParseDisplayUnitFormat(format);

            NumberFormat numberFormat = FindExistingNumberFormatting(headerNode, true);
            numberFormat = (NumberFormat) numberFormat.Clone();
            numberFormat.DisplayUnits = displayUnits;
            MeasureFormatting[headerNode.NodeValue.Address.Tuple] = numberFormat;
            
            // Apply to ancestry until non-aggregate is hit.
            while (headerNode.IsAggregate())
            {
                headerNode = headerNode.Parent;
            }
        }

        /// <summary>
        /// Sets the default custom number number of decimals for this formulaGrid. Message
        /// centralized here for later consumption by GridView.
        /// </summary>
        /// <param name="format">Display units format.</param>
        public void SetDisplayUnits(string format)
        {
            DisplayUnitType displayUnits = NumberFormat.ParseDisplayUnitFormat(format);
            if (DefaultNumberFormat == null)
            {
                DefaultNumberFormat = new NumberFormat();
            }
            DefaultNumberFormat.DisplayUnits = displayUnits;
        }

        /// <summary>
        /// Sets custom number number of decimals at the specified header node and
        /// all its ancestors. Message centralized here for later consumption by GridView.
        /// </summary>
        /// <param name="headerNode">Header node with formatting.</param>
        /// <param name="hasRedNegatives">Whether negative numbers are shown red.</param>
        public void SetRedNegatives(
            NTreeNode<PartialTupleTreeNodeInfo> headerNode, 
            bool hasRedNegatives)
        {
            NumberFormat format = FindExistingNumberFormatting(headerNode, true);
            format = (NumberFormat) format.Clone();
            format.HasRedNegatives = hasRedNegatives;
            MeasureFormatting[headerNode.NodeValue.Address.Tuple] = format;
            
            // Apply to ancestry until non-aggregate is hit.
            while (headerNode.IsAggregate())
            {
                headerNode = headerNode.Parent;
            }
        }

        /// <summary>
        /// Sets the default custom number number of decimals for this formulaGrid. Message
        /// centralized here for later consumption by GridView.
        /// </summary>
        /// <param name="hasRedNegatives">Whether negative numbers are shown red.</param>
        public void SetRedNegatives(bool hasRedNegatives)
        {
            if (DefaultNumberFormat == null)
            {
                DefaultNumberFormat = new NumberFormat();
            }
            DefaultNumberFormat.HasRedNegatives = hasRedNegatives;
        }

        /// <summary>
        /// Stores a Dictionary of <see cref="PelvazoTuple"/> => <see cref="bool"/> representing sort headers 
        /// and their direction where true = ascending, false = descending.
        /// </summary>
        [XmlIgnore]
        public Dictionary<PelvazoTuple, bool> SortHeaders
        {
            get
            {
                if (_sortHeaders == null)
                {
                    // Built lazily from both axes' sorts. ToDictionary throws if the same tuple
                    // sorts both axes. Any change to OrderBy must set this to null.
                    _sortHeaders =
                        OrderBy.Flatten().ToDictionary(kv => kv.Key, kv => kv.Value);
                }
                return _sortHeaders;
            }
            private set { _sortHeaders = value; }
        }

        /// <summary>
        /// Sorts the cellset by the given tuple and direction. Axis refers to the opposite
        /// of the axis the tuple is on, because you can only sort an axis by the data on the opposite
        /// side.
        /// </summary>
        public void Sort(AxisIndex axis, PelvazoTuple sortBy, SortOrder direction, bool appendSort)
        {
            if (!appendSort)
            {
                // Unless appending, sorts are cleared on both axes, not just the target axis.
                OrderBy.ForEach(a => a.Clear());
            }

            var existingSort = OrderBy[(int)axis].FirstOrDefault(o => o.Key.Equals(sortBy));

            if (existingSort != null)
            {
                if (direction == SortOrder.Default)
                {
                    OrderBy[(int)axis].Remove(existingSort);
                }
                else
                {
                    OrderBy[(int)axis].Replace(existingSort, new SerializableKeyValuePair<PelvazoTuple, bool>(sortBy, direction == SortOrder.Ascending));
                }
            }
            else if (direction != SortOrder.Default)
            {
                // A new sort is inserted first, so it becomes the primary key, ahead of sorts
                // added earlier.
                OrderBy[(int)axis].Insert(0, new SerializableKeyValuePair<PelvazoTuple, bool>(sortBy, direction == SortOrder.Ascending));
            }

            SortHeaders = null;
        }

        /// <summary>
        /// Removes any sorting applied to the CellSet.
        /// </summary>
        public void RemoveSorting()
        {
            OrderBy.ForEach(axis => axis.Clear());
            SortHeaders = null;
        }

        /// <summary>
        /// Inserts a new blank node after <param name="insertAfter"/>.
        /// </summary>
        /// <param name="insertAfter">Insert the new blank node after this node. Must not be null
        /// or the root node.</param>
        /// <param name="axisIndex">The axis index of the formulaGrid to insert on.</param>
        /// <param name="pageStart">Index of the first visible node on the page.</param>
        public void InsertBlankNode(NTreeNode<PartialTupleTreeNodeInfo> insertAfter, AxisIndex axisIndex, int pageStart)
        {
            if (insertAfter == null)
                throw new ArgumentNullException("insertAfter");
            if (insertAfter.IsRoot)
                throw new ArgumentException("Can't insert a node next to root.", "insertAfter");

            // You can only insert blanks on Y-axis aggregate rows
            if (axisIndex == AxisIndex.YAxis && insertAfter.IsAggregate())
            {
                insertAfter = insertAfter.Parent;
            }

            NTreeNode<PartialTupleTreeNodeInfo> node = new NTreeNode<PartialTupleTreeNodeInfo>(PartialTupleTreeNodeInfo.CreateBlankNodeInfo());
            // The blank node is added as the next sibling, after any aggregate row has been lifted
            // to its parent. Spacer vines are then regrown so the tree stays consistent.
            insertAfter.Parent.InsertChild(insertAfter.SiblingIndex + 1, node);
            PartialTupleTreeFactory.GrowSpacerVines(insertAfter.OwnerTree);
            // order claim is necessary because otherwise hitting "merge" will
            // lead to the formulaGrid once more being sorted... which is just
            // kinda lame.
            // pageStart should take into account that one claim per page has to be subtracted,
            // because it would have +1 subtracted anyway while merging onto Positioning tree
            ModelMerge.MergeOnto(CloneSiblingsAndAncestors(insertAfter, pageStart), Positioning[(int) axisIndex], true, true, true, true, true);
        }

        public void RemoveBlankNode(NTreeNode<PartialTupleTreeNodeInfo> blankNode, AxisIndex axis)
        {
            if (blankNode == null)
                throw new ArgumentNullException("blankNode");
            if (!blankNode.NodeValue.IsBlank)
                throw new ArgumentException("Node isn't blank", "blankNode");
            // The positioning tree is searched in pre-order, skipping its root. Exactly one node
            // must match the blank node's value; no match or several matches throws.
            Positioning[(int)axis].PreOrder
                .Skip(1) // skip top root node because Single() will throw on multiple verbatim elements
                .Single(n => n.NodeValue.Equals(blankNode.NodeValue))
                .RemoveRecursively();
        }

        /// <summary>
        /// Create a set of the necessary query parts to create drill down results in the passed
        /// order.
        /// </summary>
        /// <param name="drillMembers">List of IPelvazoMembers to drill into.</param>
        private static ISet CreateDrillDownSet(IEnumerable<IPelvazoMember> drillMembers)
        {
            //Ideally we'd just use ChildParts, but the AAS server will crash if we ask it for siblings of the all nieces+cousins, even if they're elsewhere in the formulaGrid with a specific wich
            //That is to say, we have to send a set with MyHierarchy.Children on it to the server.
            ISet set = QueryPartBuilder.CreateSetComponentsSet(drillMembers.Select(m => (ISetComponent)new Member(m.UniqueName)));
            // Adding Children asks the server for the drill members' children.
            set.TemplateInstances.Add(SystemResources.Children.CreateTemplateInstance());
            return set;
        }

        private void CleanForDrillDown(AxisIndex drillAxisIndex)
        {
            Query.Axes.ForEach(a => a.Sets.Sets.Clear());
            Expansions.ForEach(a => a.Clear());
            CollapsedMembers.ForEach(a => a.Clear());
            // Only the sorts on the axis opposite the drill axis are cleared.
            OrderBy[1 - (int) drillAxisIndex].Clear();
        }

        private void RepopulateAxisSetLists(List<SetList> axisSetLists)
        {
            AnalysisQueryBuilder queryBuilder = new AnalysisQueryBuilder(Query, Connection);
            //Make sure to populate the XAxis first if it contains a measures formulaGrid, or if the XAxis appears first in the query 
            int axisToPopulateFirst = Query.QueryPartReferencesOppositeAxis(axisSetLists[0]) ? 1 : 0;
            RepopulateAxis(axisSetLists, queryBuilder, (AxisIndex) axisToPopulateFirst);
            RepopulateAxis(axisSetLists, queryBuilder, (AxisIndex)(1 - axisToPopulateFirst));
        }

        private static void RepopulateAxis(List<SetList> axisSetLists, AnalysisQueryBuilder queryBuilder, AxisIndex axisIndex)
        {
            queryBuilder.AddAxisSets(axisSetLists[(int) axisIndex], (int) axisIndex);
        }

        public void TransposeAxes()
        {
            //Axes
            {
                // Swapping axes only works when every per-axis collection is swapped too.
                // Positioning, expansions, hiding and sorting must follow the axes, or they end up
                // applying to the wrong axis.
                Query.Axes.Move(0, 1);
                Query.Axes[0].Sets.Name =
                    Query.Axes[0].Name = new LocalizableString(AxisEnum.Columns.ToString());
                Query.Axes[1].Sets.Name =
                    Query.Axes[1].Name = new LocalizableString(AxisEnum.Rows.ToString());
            }
            Positioning.Move(0, 1);
            CollapsedMembers.Move(0, 1);
            Expansions.Move(0, 1);

            //Hidding
            HiddenMembers.Move(0, 1);
            HiddenTuples.Move(0, 1);

            //Sorting
            OrderBy.Move(0, 1);
        }

        public Theme LocalTheme => ResourceTheme;

        /// <summary>
        /// Primarily used for dynamic exporting.
        /// </summary>
        [XmlIgnore]
        public List<IFilterProvider> FilterProviders => _filterProviders;

        private readonly List<IFilterProvider> _filterProviders = new List<IFilterProvider>();

        public override IReadOnlyList<IResourceReference> GetRequiredResourceReferences()
        {
            return
                base.GetRequiredResourceReferences()
                    .Concat(Title.Maybe())
                    .Concat(Query.GetResourceReferences())
                    .Append(ResourceThemeResource)
                    .Concat(Filters.GetResourceReferences())
                    .Append(SlicerResource)
                    .Concat(Shapes.Select(s => s.Resource))
                    .ToArray();
        }

        public override IReadOnlyList<IResourceReference> GetOptionalResourceReferences()
        {
            return
                base.GetOptionalResourceReferences()
                    .Concat(PivotTableAppearance.GetResourceReferences())
                    .Concat(ChartAppearance.GetResourceReferences())
                    .Concat(HiddenTuples.SelectMany(l => l.GetResourceReferences()))
                    .Concat(OrderBy.SelectMany(l => l.GetResourceReferences()))
                    .Concat(Positioning.SelectMany(l => l.GetResourceReferences()))
                    .Concat(MeasureFormatting.GetResourceReferences())
                    .Concat(MemberRenames.GetResourceReferences())
                    .Concat(CellAnnotations.GetResourceReferences())
                    .ToArray();
        }

        public override void RemoveOptionalResourceReferences(IReadOnlyCollection<IResourceReference> references)
        {
            PivotTableAppearance.CellStyles.RemoveAll(kv => references.ShouldBeRemoved(kv.Key));
            PivotTableAppearance.HeaderStyles.RemoveAll(kv => references.ShouldBeRemoved(kv.Key));
            PivotTableAppearance.RowAndColumnStyles.RemoveAll(kv => references.ShouldBeRemoved(kv.Key));

            ChartAppearance.Series.Series.RemoveAll(kv => references.ShouldBeRemoved(kv.Key));
            ChartAppearance.Points.Points.RemoveAll(kv => references.ShouldBeRemoved(kv.Key));
            ChartAppearance.SelectedData.MajorNodes.RemoveAll(tuple => references.ShouldBeRemoved(tuple));
            ChartAppearance.SelectedData.MinorNodes.RemoveAll(tuple => references.ShouldBeRemoved(tuple));
            ChartAppearance.SelectedData.Cells.RemoveAll(selection => references.ShouldBeRemoved(selection));

            HiddenTuples.ForEach(axis => axis.RemoveAll(t => references.ShouldBeRemoved(t)));

            OrderBy.ForEach(axis => axis.RemoveAll(sort => references.ShouldBeRemoved(sort.Key)));
            MeasureFormatting.RemoveAll(kv => references.ShouldBeRemoved(kv.Key));
            MemberRenames.RemoveAll(kv => references.ShouldBeRemoved(kv.Key));
            CellAnnotations.RemoveAll(kv => references.ShouldBeRemoved(kv.Key));
        }

        public void AddTitleFilterProviders(RichTextObject titleResource)
        {
            titleResource.FilterProviders.AddRange(CreateResourceFilterProviders());
        }

        /// <summary>
        /// Gets all of the filters applying to a CellSet in the appropriate (non-arbitrary) order.
        /// </summary>
        /// <returns>All filters in order.</returns>
        public IList<SetList> FetchAllFilters()
        {
            return Query.ExternalFilterProviders
                        .SelectMany(fp => fp.GetFiltersApplicableToCatalog(Connection.DatabaseName))
                        .ToList();
        }

        public IEnumerable<IFilterProvider> CreateQueryFilterProviders()
        {
            yield return new PassThroughFilterProvider(this);

            foreach (IFilterProvider filterProvider in FiltersAndSlicers(
                         new IFilterProvider[] { Filters },
                         new IFilterProvider[] { new SlicerFilterProvider(Slicers, () => Connections) }))
            {
                yield return filterProvider;
            }
        }

        public IEnumerable<IFilterProvider> CreateResourceFilterProviders()
        {
            yield return new PassThroughFilterProvider(this);

            foreach (IFilterProvider filterProvider in FiltersAndSlicers(
                         new IFilterProvider[] { Filters },
                         new IFilterProvider[] { new SlicerFilterProvider(Slicers, () => Connections) }))
            {
                yield return filterProvider;
            }
        }

        public IEnumerable<ConnectionKey> ConnectionKeys => Filters.FilterSets.Keys;

        public void UpdateConnectionCatalogs(ConnectionKey oldKey, ConnectionKey newKey)
        {
            Filters.FilterSets.UpdateConnectionDictionary(oldKey, newKey);
        }

        public virtual IEnumerable<ResourceDiagnosis> DiagnoseForValidation(IQueryDiagnosisContainerFactory diagnosisContainerFactory)
        {
            return
                TitledResourceExtensions.DiagnoseTitle(this)
                .Concat(Query.GetDiagnosisResults(Connection))
                .Concat(Filters.GetDiagnosisResults(Connection))
                .Concat(Slicers.GetAvailableSetQuery(Connection.Key()).GetDiagnosisResults(Connection));
        }

        public static IEnumerable<T> FiltersAndSlicers<T>(IEnumerable<T> forFilters, IEnumerable<T> forSlicers)
        {
            // The switch decides which comes first: filters before slicers when on, slicers before
            // filters when off.
            if (ResourceSwitch.SwapCellSetFiltersAndSlicers.Enabled)
            {
                foreach (T t in forFilters)
                {
                    yield return t;
                }
                foreach (T t in forSlicers)
                {
                    yield return t;
                }
            }
            else
            {
                foreach (T t in forSlicers)
                {
                    yield return t;
                }
                foreach (T t in forFilters)
                {
                    yield return t;
                }
            }
        }

        public IEnumerable<string> QueryMeasureGroups()
        {
            return
                MeasureGroupNames.GetMeasureGroupNames(Filters.FilterSets.Values, Connection)
                                 .Concat(MeasureGroupNames.GetMeasureGroupNames(Query, Connection));
        }

        private CellSetProperties CellSetPropertiesFromDictionary(Dictionary<string, string> dict)
        {
            CellSetProperties cellSetProperties = new CellSetProperties();
            if (dict.ContainsKey("DisplayChart"))
            {
                // Only a case-insensitive "true" sets the flag. Missing keys keep the defaults of
                // a new CellSetProperties.
                cellSetProperties.DisplayChart = dict["DisplayChart"].EqualsIgnoreCase("true");
            }
            if (dict.ContainsKey("DisplayPivotTable"))
            {
                cellSetProperties.DisplayPivotTable = dict["DisplayPivotTable"].EqualsIgnoreCase("true");
            }
            return cellSetProperties;
        }
    }
}
