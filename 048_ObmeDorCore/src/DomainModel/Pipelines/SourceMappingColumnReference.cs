/*
 * Holds a source column's id together with its data type. Both have private setters and, in this
 * class, are set only by the constructor.
 */
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines
{
    public class SourceMappingColumnReference : ISourceMappingColumnReference
    {
        public SourceMappingColumnReference(ColumnId sourceColumnId, DataType sourceColumnDataType)
        {
            SourceColumnId = sourceColumnId;
            SourceColumnDataType = sourceColumnDataType;
        }

        public ColumnId SourceColumnId { get; private set; }

        public DataType SourceColumnDataType { get; private set; }
    }
}
