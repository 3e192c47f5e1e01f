/*
 * Builds query columns bound to one parent select source by resolving column references against a
 * pipeline table schema. CreateQColumn always returns a plain column named by its database name.
 * CreateQColumnForFilter does the same unless the cast switch is on, the other side's type is
 * known, and the types cannot be compared safely. In that case it retypes the column to the common
 * data type and may mark an explicit cast. A reference that does not resolve throws in both
 * methods.
 */
#nullable disable
using System;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.Relational;
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Filter
{
  public class ColumnReferenceQColumnCreator : IColumnReferenceQColumnCreator
  {
    private readonly ISelectSource parentTable;
    private readonly IPipelineTableSchema schema;

    public ColumnReferenceQColumnCreator(
      ISelectSource parentTable,
      IPipelineTableSchema schema)
    {
      this.parentTable = parentTable;
      this.schema = schema;
    }

    public QColumn CreateQColumn(IColumnReference columnReference)
    {
      IColumn column = columnReference.Resolve(this.schema);
      // The message uses ColumnId?.Value, so a reference with no id still produces a message, with
      // an empty id in it.
      if (column == null)
        throw new InvalidOperationException("Cannot find column with Id: " + columnReference.ColumnId?.Value + ".");
      return new QColumn((string) column.Name.Database)
      {
        Table = this.parentTable
      };
    }

    public QColumn CreateQColumnForFilter(
      IColumnReference columnReference,
      DataType otherSideExpressionDataType)
    {
      IColumn column = columnReference.Resolve(this.schema);
      if (column == null)
        throw new InvalidOperationException("Cannot find column with Id: " + columnReference.ColumnId?.Value + ".");
      // The plain column is returned when the switch is off, when no other-side type is given, or
      // when the column's type already compares safely with it.
      if (!ModellerCoreSwitch.CastNonMatchingFilterColumns.Enabled || !(otherSideExpressionDataType != (DataType) null) || column.DataType.CanBeComparedSafely(otherSideExpressionDataType))
        return new QColumn((string) column.Name.Database)
        {
          Table = this.parentTable
        };
      DataType commonDataType = column.DataType.GetCommonDataType(otherSideExpressionDataType);
      QColumn qcolumn = new QColumn((string) column.Name.Database)
      {
        Table = this.parentTable
      };
      ((QColumnBase) qcolumn).DataType = commonDataType.ToSqlDataType();
      ((QColumnBase) qcolumn).ExplicitCast = !column.DataType.CanBeComparedSafely(commonDataType);
      return qcolumn;
    }
  }
}
