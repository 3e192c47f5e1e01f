/*
 * A report pack is a serializable resource made of an ordered list of items, filters kept per
 * connection, a slicer resource and a repeat-by set list tied to one connection key. Its
 * connections are derived each time from the usable resource items. Cleanup, dimensionality,
 * remapping, catalog updates and diagnosis all work over those connections. Most of them also use
 * the combined connection-keyed query parts of the slicer, the filters and the repeat-by list.
 * OnDeserialize wires this pack's filters into the slicer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Destructurama.Attributed;
using Pelvazo.Attributes;
using GarmeFen.Core.Security;
using GarmeFen.Core.Uniques;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Resources.DataSources;
using GarmeFen.Resources.Diagnosis;
using GarmeFen.Resources.Query;
using GarmeFen.Resources.Query.Filters;
using GarmeFen.Resources.Slicers;
using Pelvazo.Collections;
using Pelvazo.Cryptography;
using Pelvazo.Olap.Query;
using Pelvazo.Query;
using Pelvazo.Query.Connections;
using Pelvazo.Query.Diagnosis;
using Pelvazo.Query.Filters;
using Pelvazo.Query.QueryParts;
using Pelvazo.Query.SchemaRemapping;
using Pelvazo.Serialization;
using GarmeFen.Core.Resources;
using GarmeFen.Resources.RichTextObjects;

namespace GarmeFen.Resources.ReportPacks
{
    [Serializable]
    [ResourceTypeInfo(typeof(ReportPackTypeInfo))]
    [ResourceGranularity(ResourceGranularity.PerReportPack)]
    public class ReportPack : Resource, IPrintable, IDrillTarget, IQueryPartContainer, ISchemaObjectContainer, IReferencesContainer, IHasCubeConnections, IUsesConnectionKeys, INotifyOnExport, IFilterable, IDiagnosable
    {
        /// <summary>
        /// Exposed only through the read-only Items getter, so callers change the list in place but
        /// never replace it.
        /// </summary>
        private List<ReportPackItem> _items = new List<ReportPackItem>();
        /// <returns><c>true</c> if there is a table of contents item</returns>
        [XmlIgnore]
        public bool ContainsTableOfContents => Items.OfType<TocReportPackItem>().Any();

        /// <summary>
        /// Serialized under the element name SlicingConnectionKey. Renaming it would stop saved
        /// packs from loading this value.
        /// </summary>
        [XmlElement("SlicingConnectionKey")]
        public ConnectionKey RepeatByConnectionKey { get; set; }

        /// <summary>
        /// Resolves the stored key against Connections inside a SystemUserContext scope. It returns
        /// null when no key is stored or no current connection has that key. The setter stores only
        /// the key, and assigning null clears it.
        /// </summary>
        [XmlIgnore]
        public ICubeConnectionInfo RepeatByConnection
        {
            get
            {
                using (new SystemUserContext())
                {
                    return RepeatByConnectionKey != null ? Connections.FirstOrDefault(connection => RepeatByConnectionKey.Equals(connection.Key())) : null;
                }
            }
            set { RepeatByConnectionKey = value?.Key(); }
        }

        /// <summary>
        /// Both accessors are marked for XML serialization only.
        /// </summary>
        private SerializableDictionary<string, ResourceReference<Slicer>> _slicers = new SerializableDictionary<string, ResourceReference<Slicer>>();
        public SerializableDictionary<string, ResourceReference<Slicer>> Slicers
        {
            [ForXmlSerializationOnly]
            get { return _slicers; }
            [ForXmlSerializationOnly]
            set { _slicers = value; }
        }

        /// <summary>
        /// Serialized as Slices; cleared by CleanUpGlobalFiltersAndSlicers when its connection no
        /// longer resolves.
        /// </summary>
        [XmlElement("Slices")]
        public SetList RepeatBy { get; set; } = new SetList();
        public ResourceReference<Slicer> Slicer { get; set; } = new ResourceReference<Slicer>(new Slicer());
        public bool PrintAllSlices
        {
            [ForXmlSerializationOnly]
            get { return _printAllSlices; }
            [ForXmlSerializationOnly]
            set { _printAllSlices = value; }
        }

        [XmlElement("GroupBySlice")]
        public bool GroupByRepeats { get; set; } = true;

        /// <summary>
        /// A dictionary of Guids to the size of the element
        /// </summary>
        public SerializableDictionary<Guid, int> PlaceholderSizes { get; set; } = new SerializableDictionary<Guid, int>();

        /// <summary>
        /// The list includes the base references, each resource item's reference, the slicer, the
        /// filter and repeat-by references, and each section break's header and footer. ToArray
        /// gives a fixed snapshot, which the lazy Concat chain would not.
        /// </summary>
        public override IReadOnlyList<IResourceReference> GetRequiredResourceReferences()
        {
            return base.GetRequiredResourceReferences()
                .Concat(Items.OfType<ResourceReportPackItem>().Select(i => i.ResourceRef))
                .Append(Slicer)
                .Concat(Filters.GetResourceReferences())
                .Concat(RepeatBy.Sets.GetResourceReferences())
                .Concat(Items.OfType<SectionBreakReportPackItem>().Select(i => i.Header))
                .Concat(Items.OfType<SectionBreakReportPackItem>().Select(i => i.Footer))
                .ToArray();
        }

        [XmlIgnore]
        public List<IFilterProvider> FilterProviders { get; } = new List<IFilterProvider>();

        /// <summary>
        /// Repeat-by sets are cleared once their connection no longer matches any connection from
        /// the usable items, for example after the last item using it is removed. The filters and
        /// the slicer are trimmed against the same connection set.
        /// </summary>
        public void CleanUpGlobalFiltersAndSlicers()
        {
            Filters.CleanFilters(Connections);
            if (RepeatByConnection == null)
            {
                RepeatBy.Sets.Clear();
            }

            Slicer.ResourceForWrite.CleanUp(Connections);
        }

        protected override int LatestDeferredUpgradeVersion => 1;

        public override void DeferredUpgrade()
        {
            base.DeferredUpgrade();
            ReportPackBackwardsCompatibility.DeferredUpgrade(this);
        }

        /// <summary>
        /// Adds three filter providers to the slicer after loading, in this order: one wrapping
        /// this pack, the pack's Filters, and a measure-groups provider for this pack.
        /// </summary>
        public override void OnDeserialize()
        {
            base.OnDeserialize();
            Slicer.ResourceForWrite.FilterProviders.Add(new PassThroughFilterProvider(this));
            Slicer.ResourceForWrite.FilterProviders.Add(Filters);
            Slicer.ResourceForWrite.FilterProviders.Add(new ReportPackMeasureGroupsFilterProvider(this));
        }

        /// <summary>
        /// Recomputed on each enumeration, and only items whose reference is usable contribute
        /// connections.
        /// </summary>
        public IEnumerable<ICubeConnectionInfo> Connections => Items.OfType<ResourceReportPackItem>().Where(i => i.ResourceRef.IsUsable).Select(i => i.ResourceRef.ResourceForRead).GetAllConnections();
        public IEnumerable<ICubeConnectionInfo> AccessibleConnections => Connections.Accessible();

        /// <summary>
        /// Removes each resource item whose resource lookup for the current user returns null. The
        /// lookup runs inside a SystemUserContext scope. The slicer is cleaned only when something
        /// was removed: with three resource items of which one is unreadable, the result is 1 and
        /// the slicer is cleaned.
        /// </summary>
        public int RemoveInvalidItems()
        {
            var removed = 0;
            using (new SystemUserContext())
            {
                removed = Items.RemoveAll(i => i is ResourceReportPackItem itemRef && SecureResourceService.Static.GetResourceForRead(itemRef.ResourceRef.Id, User.CurrentUser) == null);
            }

            if (removed > 0)
            {
                Slicer.ResourceForWrite.CleanUp(Connections);
            }

            return removed;
        }

        public FilterCollection Filters { get; set; } = new FilterCollection();

        private bool _printAllSlices;

        public List<ReportPackItem> Items { get { return _items; } }

        /// <summary>
        /// All changes go to the clone, which gets a new id, a name built from sourceName and the
        /// unsaved mark. For each of the clone's connections, the providers' sets go in at index 0,
        /// ahead of that connection's existing filter sets.
        /// </summary>
        public Resource DrillThroughOnProviders(GarmeFen.Core.Localization.LocalizableString sourceName, params IFilterProvider[] filterProviders)
        {
            var reportPack = (ReportPack)CloneAndReplaceGuid();
            reportPack.Name = reportPack.BuildDrillResourceName(sourceName);
            reportPack.MarkAsUnsaved();

            foreach (var cc in reportPack.Connections)
            {
                reportPack.Filters.ForConnection(cc).Sets.InsertRange(0, DrillTargetHelper.GetSetsForConnection(cc, filterProviders, IsPersisted).Sets);
            }

            return reportPack;
        }


        /// <summary>
        /// Combines the slicer's parts, the filters' parts, and RepeatBy paired with
        /// RepeatByConnectionKey through Maybe.
        /// </summary>
        [XmlIgnore]
        public IEnumerable<ConnectionQueryPart> ConnectionKeyedTopLevelQueryParts => Slicer.ResourceForWrite.ConnectionKeyedTopLevelQueryParts
            .Concat(Filters.ConnectionKeyedTopLevelQueryParts())
            .Concat(RepeatByConnectionKey.Maybe().Select(key => new ConnectionQueryPart(key, RepeatBy)));

        public IEnumerable<IRemappableSchemaObject> GetSchemaObjects(ConnectionKey connectionKey, IRemappableSchemaObjectFactory schemaObjectFactory)
            => CoreRemappableSchemaObjectGenerator.GetSchemaObjects(ConnectionKeyedTopLevelQueryParts, connectionKey, schemaObjectFactory);

        /// <summary>
        /// Slicer and filters are populated for any connection given, but the repeat-by list only
        /// when that connection equals RepeatByConnection.
        /// </summary>
        public void PopulateDimensionality(ICubeConnectionInfo cubeConnectionInfo, IDimensionalityCalculator dimensionalityCalculator)
        {
            Slicer.ResourceForWrite.PopulateDimensionalityForConnections(cubeConnectionInfo);
            Filters.PopulateDimensionality(cubeConnectionInfo);
            if (cubeConnectionInfo.EqualsConnection(RepeatByConnection))
            {
                DimensionalityCalculator.CalculateDimensionality(RepeatBy, cubeConnectionInfo);
            }
        }
        
        
        public IEnumerable<IRemappableReference> RemappableReferences => QueryPartReferenceGenerator.GetQueryPartReferences(ConnectionKeyedTopLevelQueryParts);



        /// <summary>
        /// Filter connection keys followed by the repeat-by key through Maybe.
        /// </summary>
        public IEnumerable<ConnectionKey> ConnectionKeys => Filters.FilterSets.Keys.Concat(RepeatByConnectionKey.Maybe());

        /// <summary>
        /// Filters and slicer are re-keyed unconditionally. The repeat-by key changes only when it
        /// equals oldKey, and the static Equals also handles a null key.
        /// </summary>
        public void UpdateConnectionCatalogs(ConnectionKey oldKey, ConnectionKey newKey)
        {
            Filters.FilterSets.UpdateConnectionDictionary(oldKey, newKey);
            Slicer.ResourceForWrite.UpdateConnectionCatalogs(oldKey, newKey);
            if (Equals(oldKey, RepeatByConnectionKey))
            {
                RepeatByConnectionKey = newKey;
            }
        }


        /// <summary>
        /// Returns diagnoses in this order: missing item resources, section break headers and
        /// footers, then connection diagnoses. Connection diagnoses are limited to accessible
        /// connections.
        /// </summary>
        public IEnumerable<ResourceDiagnosis> DiagnoseForValidation(IQueryDiagnosisContainerFactory diagnosisContainerFactory)
        {
            var missingResources = MissingResourceDiagnosis
                .Diagnose(Items.OfType<ResourceReportPackItem>().Select(item => item.ResourceRef), MissingResourceRelationship.ReportPackContent);
            var sectionBreaks = Items.OfType<SectionBreakReportPackItem>().SelectMany(sb => sb.DiagnoseHeaderAndFooter());
            return missingResources
                .Concat(sectionBreaks)
                .Concat(AccessibleConnections.DiagnoseConnections(ConnectionKeyedTopLevelQueryParts));
        }

        /// <summary>
        /// Refreshes connection key captions when the pack is exported.
        /// </summary>
        public void OnExport()
        {
            this.UpdateConnectionKeyCaptions();
        }
    }
}
