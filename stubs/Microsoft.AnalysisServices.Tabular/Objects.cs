// Stand-in for Microsoft.AnalysisServices.Tabular (TOM, not served), written from this code base's callers: tables,
// columns, measures, hierarchies and levels, partitions and their sources, calculation groups, relationships,
// roles with their permissions and members, and data sources, as plain in-memory objects.
namespace Microsoft.AnalysisServices.Tabular
{
    public class Table : NamedMetadataObject
    {
        private CalculationGroup _calculationGroup;

        public Table()
        {
            Columns = new ColumnCollection(this);
            Measures = new MeasureCollection(this);
            Hierarchies = new HierarchyCollection(this);
            Partitions = new PartitionCollection(this);
        }

        public string Description { get; set; }
        public bool IsHidden { get; set; }
        public string DataCategory { get; set; }
        public ColumnCollection Columns { get; }
        public MeasureCollection Measures { get; }
        public HierarchyCollection Hierarchies { get; }
        public PartitionCollection Partitions { get; }

        public CalculationGroup CalculationGroup
        {
            get => _calculationGroup;
            set
            {
                _calculationGroup?.Detach();
                _calculationGroup = value;
                value?.Attach(this, _ => false);
            }
        }

        /// <summary>
        /// RequestedRefresh is a member of this stub only and is not part of TOM's Table. Code that
        /// reads it will not compile against the real library.
        /// </summary>
        public RefreshType? RequestedRefresh { get; private set; }

        /// <summary>
        /// This only records the last type asked for. TOM instead queues a refresh of the table
        /// that runs with the model's next SaveChanges.
        /// </summary>
        public void RequestRefresh(RefreshType type)
        {
            RequestedRefresh = type;
        }
    }

    public abstract class Column : NamedMetadataObject
    {
        public abstract ColumnType Type { get; }
        public Table Table => Parent as Table;
        public string Description { get; set; }
        public bool IsHidden { get; set; }
        public DataType DataType { get; set; } = DataType.Automatic;
        public string DataCategory { get; set; }
        public Column SortByColumn { get; set; }
        public AggregateFunction SummarizeBy { get; set; } = AggregateFunction.Default;
        public bool IsKey { get; set; }
        public bool IsAvailableInMDX { get; set; } = true;
        public string FormatString { get; set; }
    }

    public class DataColumn : Column
    {
        public override ColumnType Type => ColumnType.Data;
        public string SourceColumn { get; set; }
    }

    public class CalculatedColumn : Column
    {
        public override ColumnType Type => ColumnType.Calculated;
        public string Expression { get; set; }
    }

    public class CalculatedTableColumn : Column
    {
        public override ColumnType Type => ColumnType.CalculatedTableColumn;
        public string SourceColumn { get; set; }
    }

    public class RowNumberColumn : Column
    {
        public override ColumnType Type => ColumnType.RowNumber;
    }

    public class Measure : NamedMetadataObject
    {
        public Table Table => Parent as Table;
        public string Description { get; set; }
        public string Expression { get; set; }
        public string FormatString { get; set; }
        public bool IsHidden { get; set; }
    }

    public class Hierarchy : NamedMetadataObject
    {
        public Hierarchy()
        {
            Levels = new LevelCollection(this);
        }

        public Table Table => Parent as Table;
        public string Description { get; set; }
        public bool IsHidden { get; set; }
        public LevelCollection Levels { get; }
    }

    public class Level : NamedMetadataObject
    {
        public Hierarchy Hierarchy => Parent as Hierarchy;
        public Column Column { get; set; }
        public int Ordinal { get; set; }
    }

    public class Partition : NamedMetadataObject
    {
        private PartitionSource _source;

        public Table Table => Parent as Table;
        public string Description { get; set; }

        /// <summary>A partition no server has processed holds no data.</summary>
        public ObjectState State { get; set; } = ObjectState.NoData;

        public PartitionSourceType SourceType => _source?.Type ?? PartitionSourceType.None;

        public PartitionSource Source
        {
            get => _source;
            set
            {
                if (_source != null)
                {
                    _source.Partition = null;
                }

                _source = value;
                if (value != null)
                {
                    value.Partition = this;
                }
            }
        }

        public RefreshType? RequestedRefresh { get; private set; }

        /// <summary>When a server last refreshed the partition; never, for one built here.</summary>
        public System.DateTime RefreshedTime { get; set; }

        /// <summary>The source overrides asked for with the refresh, kept with it.</summary>
        public System.Collections.Generic.IList<DataRefresh.OverrideCollection> RequestedOverrides { get; private set; }

        public void RequestRefresh(RefreshType type)
        {
            RequestedRefresh = type;
        }

        /// <summary>
        /// The type and overrides are only stored, and nothing runs. In TOM this queues a refresh
        /// that uses these source overrides, and it is carried out by the model's next SaveChanges.
        /// </summary>
        public void RequestRefresh(RefreshType type, System.Collections.Generic.IList<DataRefresh.OverrideCollection> overrides)
        {
            RequestedRefresh = type;
            RequestedOverrides = overrides;
        }
    }

    public abstract class PartitionSource
    {
        public Partition Partition { get; internal set; }
        public abstract PartitionSourceType Type { get; }
    }

    public class QueryPartitionSource : PartitionSource
    {
        public override PartitionSourceType Type => PartitionSourceType.Query;
        public DataSource DataSource { get; set; }
        public string Query { get; set; }
    }

    public class CalculatedPartitionSource : PartitionSource
    {
        public override PartitionSourceType Type => PartitionSourceType.Calculated;
        public string Expression { get; set; }
    }

    public class CalculationGroupSource : PartitionSource
    {
        public override PartitionSourceType Type => PartitionSourceType.CalculationGroup;
    }

    public class CalculationGroup : MetadataObject
    {
        public CalculationGroup()
        {
            CalculationItems = new CalculationItemCollection(this);
        }

        public Table Table => Parent as Table;
        public string Description { get; set; }
        public int Precedence { get; set; }
        public CalculationItemCollection CalculationItems { get; }
    }

    public class CalculationItem : NamedMetadataObject
    {
        public CalculationGroup CalculationGroup => Parent as CalculationGroup;
        public string Description { get; set; }
        public string Expression { get; set; }
        public int Ordinal { get; set; }
    }

    public abstract class Relationship : NamedMetadataObject
    {
        public abstract RelationshipType Type { get; }
        public abstract Table FromTable { get; }
        public abstract Table ToTable { get; }
        public bool IsActive { get; set; } = true;

        /// <summary>A relationship no server has processed is not ready.</summary>
        public ObjectState State { get; set; } = ObjectState.CalculationNeeded;
    }

    public class SingleColumnRelationship : Relationship
    {
        public override RelationshipType Type => RelationshipType.SingleColumn;
        public Column FromColumn { get; set; }
        public Column ToColumn { get; set; }
        public override Table FromTable => FromColumn?.Table;
        public override Table ToTable => ToColumn?.Table;
        public RelationshipEndCardinality FromCardinality { get; set; } = RelationshipEndCardinality.Many;
        public RelationshipEndCardinality ToCardinality { get; set; } = RelationshipEndCardinality.One;
    }

    public class ModelRole : NamedMetadataObject
    {
        public ModelRole()
        {
            TablePermissions = new TablePermissionCollection(this);
            Members = new ModelRoleMemberCollection(this);
        }

        public string Description { get; set; }
        public ModelPermission ModelPermission { get; set; } = ModelPermission.None;
        public TablePermissionCollection TablePermissions { get; }
        public ModelRoleMemberCollection Members { get; }
    }

    public class TablePermission : NamedMetadataObject
    {
        private string _name;

        public TablePermission()
        {
            ColumnPermissions = new ColumnPermissionCollection(this);
        }

        /// <summary>A table permission is named after its table.</summary>
        public override string Name
        {
            get => Table?.Name ?? _name;
            set => _name = value;
        }

        public ModelRole Role => Parent as ModelRole;
        public Table Table { get; set; }
        public string FilterExpression { get; set; }
        public MetadataPermission MetadataPermission { get; set; } = MetadataPermission.Default;
        public ColumnPermissionCollection ColumnPermissions { get; }
    }

    public class ColumnPermission : NamedMetadataObject
    {
        private string _name;

        /// <summary>A column permission is named after its column.</summary>
        public override string Name
        {
            get => Column?.Name ?? _name;
            set => _name = value;
        }

        public TablePermission TablePermission => Parent as TablePermission;
        public Column Column { get; set; }
        public MetadataPermission MetadataPermission { get; set; } = MetadataPermission.Default;
    }

    public abstract class ModelRoleMember : NamedMetadataObject
    {
        /// <summary>A member is named by its member name.</summary>
        public override string Name
        {
            get => MemberName;
            set => MemberName = value;
        }

        public ModelRole Role => Parent as ModelRole;
        public string MemberName { get; set; }
        public string MemberID { get; set; }
    }

    public class WindowsModelRoleMember : ModelRoleMember
    {
    }

    public class ExternalModelRoleMember : ModelRoleMember
    {
        public string IdentityProvider { get; set; }
    }

    public abstract class DataSource : NamedMetadataObject
    {
        public string Description { get; set; }
    }

    public class ProviderDataSource : DataSource
    {
        public string ConnectionString { get; set; }
        public string Provider { get; set; }
        public ImpersonationMode ImpersonationMode { get; set; } = ImpersonationMode.Default;
        public string Account { get; set; }
        public string Password { get; set; }
    }
}
