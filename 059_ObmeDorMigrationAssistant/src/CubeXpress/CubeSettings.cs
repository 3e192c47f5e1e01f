/*
 * Holds the settings graph that is XML-serialized and stored on a cube. It covers data source
 * groups with their data sources, staging table and denormalization options, language and date
 * dimension choices. Each collection is exposed twice: once as a live list marked XmlIgnore for
 * code, and once as an array property that XmlSerializer reads and writes. The array getter copies
 * the list, and the setter passes the incoming array to Init on the same list instance, so the
 * list reference never changes. Assigning null to the staging or language settings stores a fresh
 * empty object instead.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml.Serialization;
using Pelvazo.Collections;
using ObmeDor.MigrationAssistant.CubeXpress.Sources;

namespace ObmeDor.MigrationAssistant.CubeXpress
{
    using DataSource = ObmeDor.MigrationAssistant.CubeXpress.Sources.DataSource;

    public class CubeSettings
    {
        /// <summary>
        /// Initialised to the default so that an object whose TemplateVersion attribute was skipped
        /// on write reads back the same value. DefaultValue makes XmlSerializer omit the attribute
        /// when it equals the empty default.
        /// </summary>
        private string _templateVersion = DefaultTemplateVersion;

        /// <summary>
        /// A single readonly list backs DataSourceGroups, SerializableDataSourceGroups and
        /// DataSources, so all three always see the same groups.
        /// </summary>
        private readonly List<DataSourceGroup> _dataSourceGroups = new List<DataSourceGroup>();

        [DefaultValue(DefaultTemplateVersion)]
        [XmlAttribute]
        public string TemplateVersion
        {
            get { return _templateVersion; }
            set { _templateVersion = value; }
        }

        /// <summary>
        /// XmlIgnore keeps groups from being written twice; they reach the XML only through
        /// SerializableDataSourceGroups.
        /// </summary>
        [XmlIgnore]
        public IEnumerable<DataSourceGroup> DataSourceGroups
        {
            get
            {
                return _dataSourceGroups;
            }
        }

        [XmlArray("DataSourceGroups")]
        public DataSourceGroup[] SerializableDataSourceGroups
        {
            get
            {
                // Returns a copy, so adding to or replacing entries in the returned array leaves
                // the stored list unchanged.
                return _dataSourceGroups.ToArray();
            }

            set
            {
                // Passes the deserialized array to Init on the existing readonly list rather than
                // assigning a new list.
                _dataSourceGroups.Init(value);
            }
        }

        public IEnumerable<DataSource> DataSources
        {
            get
            {
                // Flattens the groups in list order, each group's sources in their own order. It
                // is evaluated lazily, so it reflects the lists as they are at enumeration time.
                return _dataSourceGroups.SelectMany(g => g.DataSources);
            }
        }

        public DataSource DefaultDataSource()
        {
            // Returns null when no group holds any data source; otherwise it returns the first
            // source of the first non-empty group.
            return DataSources.FirstOrDefault();
        }

        private const string DefaultTemplateVersion = "";

        private CubeSettingsStaging _stagingSettings = new CubeSettingsStaging();
        [XmlElement(ElementName = "StagingSettings")]
        public CubeSettingsStaging StagingSettings
        {
            get { return _stagingSettings; }
            // Assigning null stores a new empty object, so the getter never returns null.
            set { _stagingSettings = value ?? new CubeSettingsStaging(); }
        }

        /// <summary>
        /// DefaultValue(false) leaves the attribute out of the XML unless it is true.
        /// </summary>
        [DefaultValue(false)]
        [XmlAttribute]
        public bool HadSuccessfullCubeUpdate
        {
            get;
            set;
        }

        private LanguageSettings _language = new LanguageSettings();
        public LanguageSettings Language
        {
            get { return _language; }
            // Same null substitution as StagingSettings, so Language is never null.
            set { _language = value ?? new LanguageSettings(); }
        }

        /// <summary>
        /// Unlike StagingSettings and Language, this has no initializer or null substitution and
        /// may be null.
        /// </summary>
        public DateDimensionSettings DateDimensionSettings { get; set; }

        [XmlAttribute]
        public string TimeZoneId { get; set; }
    }

    /// <summary>
    /// The explicit XmlRoot and XmlType names fix the element name used in the stored XML.
    /// </summary>
    [XmlRoot("CubeSettingsStaging")]
    [XmlType("CubeSettingsStaging")]
    public class CubeSettingsStaging
    {
        /// <summary>
        /// The only writer shown is the Init call in SerializableTableSettings, so callers of
        /// TableSettings keep seeing the same list.
        /// </summary>
        private List<CubeSettingsTable> _tableSettings = new List<CubeSettingsTable>();

        public CubeSettingsTable[] SerializableTableSettings
        {
            get
            {
                // Returns a copy of the list; changes to the array do not reach TableSettings.
                return _tableSettings.ToArray();
            }

            set
            {
                _tableSettings.Init(value);
            }
        }

        public IList<CubeSettingsTable> TableSettings
        {
            get
            {
                return _tableSettings;
            }
        }

        private readonly IList<ObmeDor.MigrationAssistant.CubeXpress.StagingModel.RRelationship> _denormalizedRelationships = new List<ObmeDor.MigrationAssistant.CubeXpress.StagingModel.RRelationship>();

        [XmlIgnore]
        public IList<ObmeDor.MigrationAssistant.CubeXpress.StagingModel.RRelationship> DenormalizedRelationships
        {
            get
            {
                return _denormalizedRelationships;
            }
        }

        [XmlArray(ElementName = "DenormalizedRelationships")]
        public ObmeDor.MigrationAssistant.CubeXpress.StagingModel.RRelationship[] SerializableDenormalizedRelationships
        {
            get
            {
                // Sorted by Id on write, so the stored XML order does not depend on insertion
                // order. The live list keeps its own order.
                return _denormalizedRelationships.OrderBy(r => r.Id).ToArray();
            }

            set
            {
                // Init is called on the readonly list, keeping the reference held by
                // DenormalizedRelationships valid.
                _denormalizedRelationships.Init(value);
            }
        }

        private readonly IList<ObmeDor.MigrationAssistant.CubeXpress.StagingModel.RDenormalizationTable> _denormalizedTables = new List<ObmeDor.MigrationAssistant.CubeXpress.StagingModel.RDenormalizationTable>();

        [XmlIgnore]
        public IList<ObmeDor.MigrationAssistant.CubeXpress.StagingModel.RDenormalizationTable> DenormalizedTables
        {
            get
            {
                return _denormalizedTables;
            }
        }

        [XmlArray("DenormalizedTables")]
        public ObmeDor.MigrationAssistant.CubeXpress.StagingModel.RDenormalizationTable[] SerializableDenormalizedTables
        {
            get
            {
                // Ordered by Id for the same reason as the relationships above.
                return _denormalizedTables.OrderBy(t => t.Id).ToArray();
            }

            set
            {
                _denormalizedTables.Init(value);
            }
        }
    }

    public class UserSelectionInfo
    {
        [XmlAttribute]
        public string Path { get; set; }

        [XmlAttribute]
        public bool Selected { get; set; }
    }

    /// <summary>
    /// Options for one staging table, keyed by Identifier.
    /// </summary>
    public class CubeSettingsTable
    {
        /// <summary>
        /// The same constant feeds both the field initializer and the DefaultValue attribute. A
        /// true value is therefore not written, and an omitted attribute reads back as true.
        /// </summary>
        private const bool InCubeDefaultValue = true;
        private bool _inCube = InCubeDefaultValue;

        public StagingTableId Identifier { get; set; }

        /// <summary>
        /// A null filter is not written to the XML.
        /// </summary>
        [XmlAttribute]
        [DefaultValue(null)]
        public string Filter { get; set; }

        [XmlAttribute]
        [DefaultValue(false)]
        public bool FullLoad { get; set; }

        [XmlAttribute]
        [DefaultValue(false)]
        public bool DataOnly { get; set; }

        [XmlAttribute]
        [DefaultValue(InCubeDefaultValue)]
        public bool InCube
        {
            get
            {
                return _inCube;
            }

            set
            {
                _inCube = value;
            }
        }

        private readonly List<CubeSettingsSourceTable> _sourceTables = new List<CubeSettingsSourceTable>();

        public List<CubeSettingsSourceTable> SourceTables
        {
            get
            {
                return _sourceTables;
            }

            set
            {
                // Null is turned into an empty list before Init, so SourceTables is never null and
                // keeps the same instance.
                _sourceTables.Init(value ?? new List<CubeSettingsSourceTable>());
            }
        }

        public LogicalKeyInfo LogicalKeyInfo { get; set; }

        private List<CubeSettingsColumn> _columnSettings = new List<CubeSettingsColumn>();

        public List<CubeSettingsColumn> ColumnSettings
        {
            get
            {
                return _columnSettings;
            }

            set
            {
                // Unlike SourceTables, this setter replaces the list reference. A caller still
                // holding the previous list no longer sees later changes.
                _columnSettings = value;
            }
        }
    }

    public class CubeSettingsSourceTable
    {
        public DataSourceId DataSourceId { get; set; }
    }

    public class CubeSettingsColumn
    {
        [XmlAttribute]
        public string Id { get; set; }

        public ObmeDor.MigrationAssistant.CubeXpress.StagingModel.RColumn ComputedColumn { get; set; }
    }

    public class LanguageSettings
    {
        public int[] SerializableSelectedLanguages { get; set; }
    }

    public class DateDimensionSettings
    {
        /// <summary>
        /// Starts as an empty list. The two calendar day bounds are DateTime.MinValue until set.
        /// </summary>
        public List<CalendarHierarchy> CalendarHierarchies { get; set; } = new List<CalendarHierarchy>();
        public DateTime FirstCalendarDay { get; set; }
        public DateTime LastCalendarDay { get; set; }
        public string DateMemberFormat { get; set; }
    }
}
