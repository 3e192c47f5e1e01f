/*
 * Holds the saved settings of one scorecard item (group, KPI or dimension slice): its node type,
 * id, weight, rollup choice, appearance, KPI reference, layer sets, slice tuple and status icons.
 * The last error, the cached KPI result and the theme manager are marked XmlIgnore, so they are
 * never persisted. The item also acts as a filter provider by combining the filters of its
 * attached providers with its own FilterCollection. Clone makes a deep copy through an XML round
 * trip.
 */
using GarmeFen.Core.Localization;
using Pelvazo.Olap.Kpis;
using DxScheduler = DevExpress.XtraScheduler;
using System.Linq;
using System.Collections.Generic;
using System;
using System.Xml.Serialization;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Cultures;
using GarmeFen.Resources.Kpis;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Resources.Query.DomGenerators.KPI;
using GarmeFen.Resources.Query.Filters;
using GarmeFen.Resources.Themes;
using Pelvazo.Collections;
using Pelvazo.Collections.Trees;
using Pelvazo.Olap;
using Pelvazo.Olap.Query;
using Pelvazo.Attributes;
using GarmeFen.Core;
using GarmeFen.Core.Settings.New;
using Pelvazo.Query;
using Pelvazo.Query.Filters;
using Pelvazo.Query.QueryParts;
using Pelvazo.Serialization;
using Pelvazo.Text.Xml;
using Pelvazo.Utilities;

namespace GarmeFen.Resources.Scorecards
{
    // Persistent representation of KPI and scorecard information
    [Serializable]
    public class ScorecardItemNodeInfo : ICloneable, IFilterProvider, IFilterable
    {
        private ScorecardNodeType _nodeType;
        private ScorecardRollupType? _rollupType;
        private ScorecardAppearance _appearance = new ScorecardAppearance();
        private ResourceReference<Kpi> _resource = new ResourceReference<Kpi>();
        private SetList _layerSets = new SetList();
        /// <summary>
        /// This list is exposed only through an XmlIgnore property, so it is not persisted and a
        /// clone starts with an empty list.
        /// </summary>
        private readonly List<IFilterProvider> _filterProviders = new List<IFilterProvider>();      

        /// <summary>
        /// Used by XML deserialization, which leaves Id empty and Weight 0 unless the XML supplies
        /// them; code that creates items uses the typed constructor.
        /// </summary>
        [ForXmlSerializationOnly]
        public ScorecardItemNodeInfo()
        {
            Filters = new FilterCollection();
        }

        public ScorecardItemNodeInfo(ScorecardNodeType nodeType)
            : this()
        {
            _nodeType = nodeType;
            // Each new item gets a fresh id and a weight of 1.
            Id = Guid.NewGuid();
            Weight = 1;
        }
        
        #region Non-serialized properties
        [XmlIgnore]
        public Exception LastError { get; set; }

        #endregion
        public ScorecardNodeType NodeType
        {
            get => _nodeType;
            [ForXmlSerializationOnly] set { _nodeType = value;}
        }
        public Guid Id { get; set; }
        public double Weight { get; set; }
        public ScorecardRollupType? RollupType
        {
            get
            {
                // Verify that the Kpi for this node exists
                if (_rollupType == ScorecardRollupType.Kpi && !Resource.ResourceExists) {
                    // Reading this property changes state: a Kpi rollup whose KPI no longer exists
                    // is cleared permanently and the item's values are hidden, so later reads
                    // return null even if the KPI reappears.
                    _rollupType = null;
                    Appearance.ShowValues = false;
                }

                return _rollupType;
            }
            set => _rollupType = value;
        }
        /// <summary>
        /// Sets the rollup type and the KPI reference together; ClearRollupKpi undoes both and
        /// leaves an empty reference rather than null.
        /// </summary>
        public void SetRollupKpi(Guid kpiId)
        {
            RollupType = ScorecardRollupType.Kpi;
            Resource = new ResourceReference<Kpi>(kpiId);
        }
        public void ClearRollupKpi()
        {
            RollupType = null;
            Resource = new ResourceReference<Kpi>();
        }
        public ScorecardAppearance Appearance
        {
            get => _appearance;
            [ForXmlSerializationOnly] set { _appearance = value;}
        }
        public ResourceReference<Kpi> Resource
        {
            get => _resource;
            set => _resource = value;
        }
        [XmlIgnore]
        public IKpiResult CachedKpiResult { get; set; }
        [XmlIgnore]
        public IThemeManager CachedThemeManager { get; set; }
        public SetList LayerSets
        {
            get => _layerSets;
            [ForXmlSerializationOnly] set{ _layerSets = value;}
        }
        public string AssociatedTuple { get; set; }
        public ResourceReference<StatusIconSet> StatusIcons { get; set; }

        public object Clone()
        {
            // Only members that survive XML serialization are copied, so LastError,
            // CachedKpiResult, CachedThemeManager and the attached filter providers are not
            // carried into the clone.
            var serializer = new GenericXmlSerializer<ScorecardItemNodeInfo>();
            return serializer.Deserialize(serializer.Serialize(this));
        }

        #region IFilterProvider, IFilterable
        public FilterCollection Filters { get; set; }

        public IEnumerable<IFilter> FilterComponentsForCatalog(string catalog)
        {
            // Filters from the attached providers come first, followed by this item's own Filters,
            // all for the same catalog.
            return _filterProviders.SelectMany(p => p.FilterComponentsForCatalog(catalog)).Concat(Filters.FilterComponentsForCatalog(catalog));
        }
        #endregion
        public void RunDiagnostics(ICubeConnectionInfo connection)
        {
            // Diagnostics run on each attached provider before the item's own filters.
            _filterProviders.ForEach(p=>p.RunDiagnostics(connection));
            Filters.RunDiagnostics(connection);
        }

        [XmlIgnore]
        public List<IFilterProvider> FilterProviders
        {
            get { return _filterProviders; }
        }
    }        
}
