using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers
{
    // The constructors the output column settings' own files call (their other parts): a created
    // output column takes its id, name and data type as given; an updating one takes the display
    // name, database name options and data type from the column update options.

    public partial class DurationColumnSettings
    {
        public DurationColumnSettings(ColumnId columnId, IDatabaseObjectName name, DataType dataType)
        {
            OutputColumnId = columnId;
            Name = name;
            DataType = dataType;
        }
    }

    public partial class IsCurrentColumnSettings
    {
        public IsCurrentColumnSettings(ColumnId columnId, IDatabaseObjectName name, DataType dataType)
        {
            OutputColumnId = columnId;
            Name = name;
            DataType = dataType;
        }
    }

    public partial class RevisionColumnSettings
    {
        public RevisionColumnSettings(ColumnId columnId, IDatabaseObjectName name, DataType dataType)
        {
            OutputColumnId = columnId;
            Name = name;
            DataType = dataType;
        }
    }

    public partial class RevisionEndColumnSettings
    {
        public RevisionEndColumnSettings(ColumnId columnId, IDatabaseObjectName name, DataType dataType)
        {
            OutputColumnId = columnId;
            Name = name;
            DataType = dataType;
        }
    }

    public partial class RevisionStartColumnSettings
    {
        public RevisionStartColumnSettings(ColumnId columnId, IDatabaseObjectName name, DataType dataType)
        {
            OutputColumnId = columnId;
            Name = name;
            DataType = dataType;
        }
    }

    public partial class PrimaryKeyAggregationColumnSettings
    {
        public PrimaryKeyAggregationColumnSettings(ColumnId columnId, IDatabaseObjectName name, DataType dataType)
        {
            OutputColumnId = columnId;
            Name = name;
            DataType = dataType;
        }
    }

    public partial class RowCountAggregationColumnSettings
    {
        public RowCountAggregationColumnSettings(ColumnId columnId, IDatabaseObjectName name, DataType dataType)
        {
            OutputColumnId = columnId;
            Name = name;
            DataType = dataType;
        }
    }

    public abstract partial class UpdatingOutputColumnSettings
    {
        protected UpdatingOutputColumnSettings(ColumnUpdateOptions options, ColumnId columnId)
        {
            OutputColumnId = columnId;
            DisplayName = options.NameUpdateOptions.Display;
            DatabaseOptions = options.NameUpdateOptions.DatabaseOptions;
            DataType = options.DataType;
        }
    }
}
