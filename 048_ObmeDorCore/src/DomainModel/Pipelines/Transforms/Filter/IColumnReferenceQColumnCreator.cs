/*
 * Creates SqlGraph columns from column references; the filter variant also takes the data type of
 * the other side of the comparison.
 */
using ObmeDor.Core.Relational;
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Filter
{
    public interface IColumnReferenceQColumnCreator
    {
        QColumn CreateQColumn(IColumnReference columnReference);

        QColumn CreateQColumnForFilter(IColumnReference columnReference, DataType otherSideExpressionDataType);
    }
}
