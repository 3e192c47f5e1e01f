using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers
{
    /// <summary>
    /// Represents an automatic mapping for a step that We provide to the union step. 
    /// </summary>
    public interface IBothSideUnionMapping : IUnionMapping, IUpdatingOutputColumnSettings
    {
        DataType DataType { get; set; }

        ColumnUpdateOptions ColumnUpdateOptions { get; }

        /// <summary>
        /// Id of existing input column that this mapping will correct.
        /// </summary>
        ColumnId InColumnId { get; }

        /// <summary>
        /// Id of the union column that this mapping will reference.
        /// </summary>
        ColumnId UnionColumnId { get; }

        DataType UnionColumnDataType { get; set; }

        /// <summary>
        /// Copies the mapping but points it at another input column, leaving the union column
        /// unchanged.
        /// </summary>
        IBothSideUnionMapping CloneWithNewInColumnId(ColumnId columnId);

        IColumn GetInputColumn(IPipelineTableSchema schema);

        /// <summary>
        /// Looks the column up in the union pipeline's schema, not in the input schema.
        /// </summary>
        IColumn GetUnionColumn(IPipelineTableSchema unionPipelineSchema);
    }
}
