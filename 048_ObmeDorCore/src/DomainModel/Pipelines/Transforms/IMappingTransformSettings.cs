/*
 * Gives the column update options for a column id.
 */
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms
{
    public interface IMappingTransformSettings
    {
        ColumnUpdateOptions GetColumnUpdateOptions(ColumnId columnId);
    }
}
