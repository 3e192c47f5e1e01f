/*
 * Describes a union mapping for a column on the host side only. It combines common and
 * updating-output column settings with a settable data type, column update options and the input
 * column id, which resolves against a pipeline table schema.
 */
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers
{
    public interface IHostSideOnlyUnionMapping : IUnionMapping, ICommonColumnSettings, IUpdatingOutputColumnSettings
    {
        public DataType DataType { get; set; }
        public ColumnUpdateOptions ColumnUpdateOptions { get; }
        public ColumnId InColumnId { get; }

        /// <summary>
        /// The column id is only passed in here, so callers should go on with the returned mapping,
        /// which carries the new id.
        /// </summary>
        public IHostSideOnlyUnionMapping CloneWithNewInColumnId(ColumnId columnId);
        public IColumn GetInputColumn(Results.IPipelineTableSchema schema);
    }
}
