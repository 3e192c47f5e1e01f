/*
 * Column settings that add nothing to the updating base class; both constructors pass a column id,
 * with or without update options, straight to it.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers
{
    using ObmeDor.Core.Relational;

    public class SqlColumnSettings : UpdatingOutputColumnSettings
    {
        public SqlColumnSettings(ColumnId columnId) : base(columnId)
        {
        }

        public SqlColumnSettings(ColumnUpdateOptions options, ColumnId columnId)
            : base(options, columnId)
        {
        }
    }
}
