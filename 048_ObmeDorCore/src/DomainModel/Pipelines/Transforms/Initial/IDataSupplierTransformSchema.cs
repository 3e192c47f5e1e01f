using ObmeDor.Core.Relational;
using System.Collections.Generic;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Initial
{
    /// <summary>
    /// This is used to build a SQL schema to transform columns in a staging table
    /// to columns used by the data supplier, and vice-versa
    /// </summary>
    public interface IDataSupplierTransformSchema
    {
        /// <summary>
        /// Tells whether the column is one the data supplier uses, as opposed to a column of the
        /// staging table.
        /// </summary>
        bool IsDataSupplierColumn(ColumnId columnId);
        IEnumerable<IColumn> Columns { get; }
        IColumn DataSourceColumn { get; }
        IColumn SourceTableColumn { get; }
    }
}
