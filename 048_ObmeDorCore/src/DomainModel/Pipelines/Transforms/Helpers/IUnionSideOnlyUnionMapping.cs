/*
 * Describes a union mapping tied to a column of the union pipeline. It exposes that column's id
 * and a settable data type, and resolves the column from the union pipeline's schema.
 */
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers
{
    public interface IUnionSideOnlyUnionMapping : IUnionMapping, ICommonColumnSettings, ICreatingOutputColumnSettings
    {
        public ColumnId UnionColumnId { get; }
        public DataType UnionColumnDataType { get; set; }

        public IColumn GetUnionColumn(Results.IPipelineTableSchema unionPipelineSchema);
    }
}
