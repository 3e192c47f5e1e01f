/*
 * Supplies the SQL Server parts of the shared modify-statement generator: data type and collation
 * name generators, the table hint for inserts, and constraint and columnstore clauses for CREATE
 * TABLE. Subclasses give the indented variant through IndentedGenerator. Column names are quoted
 * through the query generator passed to the base.
 */
using System.Collections.Generic;
using System.Linq;
using Serilog;
using ObmeDor.Core;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;
using ObmeDor.SqlGraph.DataTypes;
using Pelvazo.Text;
using Formatting = Pelvazo.Utilities.Formatting;

namespace ObmeDor.Warehouse.MsSqlServer
{
    public abstract class MsSqlModifySqlGenerator : SqlCommonModifySqlGenerator
    {
        /// <summary>
        /// Typed as MsSqlModifySqlGenerator so subclasses must return a generator of this family;
        /// the sealed Indented override only forwards to it.
        /// </summary>
        protected abstract MsSqlModifySqlGenerator IndentedGenerator();

        protected MsSqlModifySqlGenerator(MsSqlWarehouseQuerySqlGenerator querySqlGenerator) : base(querySqlGenerator)
        {
        }

        protected sealed override SqlCommonModifySqlGenerator Indented()
        {
            return IndentedGenerator();
        }

        /// <summary>
        /// Both properties build a new generator instance on every read.
        /// </summary>
        protected override IDataTypeNameGenerator DataTypeNameGenerator => new MsSqlServerQueryDataTypeNameGenerator();
        protected override ICollationNameGenerator CollationNameGenerator => new WindowsCollationNameGenerator();
        /// <summary>
        /// The hint already carries its leading space, so an empty string leaves the insert text
        /// unchanged when the switch is on.
        /// </summary>
        protected override string InsertTableHint => ModellerCoreSwitch.DisableTablockHints.Enabled ? string.Empty : " WITH (TABLOCK)";
        

        protected override string GenerateUniqueConstraint(WarehouseTableUniqueConstraint constraint)
        {
            // Each column goes through the query generator, and the results are joined with
            // commas; the clustering keyword comes from the constraint flag.
            var columns = constraint.Columns.Select(QueryGenerator.GenerateSql).Join(", ");
            return $"UNIQUE {(constraint.Clustered ? "CLUSTERED" : "NONCLUSTERED")} ({columns})";
        }

        protected override string GeneratePrimaryKeyConstraintForCreate(IEnumerable<WarehouseTableColumn> keyColumns, bool primaryKeyIsClustered)
        {
            // With key columns a and b and clustered set, the result is "PRIMARY KEY CLUSTERED (a,
            // b)" with each name quoted by the generator.
            var columns = keyColumns.Select(c => QueryGenerator.GenerateSql(c.Name)).ToList();
            var primaryKeyClusteringType = primaryKeyIsClustered ? "CLUSTERED" : "NONCLUSTERED";
            // No key columns yields null rather than an empty clause.
            if (!columns.Any() )
            {
                return null;
            }
            return $"PRIMARY KEY {primaryKeyClusteringType} ({columns.Join(", ")})";
        }

        protected override string GenerateColumnStoreIndexForCreate(bool isColumnStore)
        {
            // A false flag yields null; true always gives the same fixed index name.
            return isColumnStore ? "INDEX Pelvazo_ColumnStore CLUSTERED COLUMNSTORE" : null;
        }
    }
}
