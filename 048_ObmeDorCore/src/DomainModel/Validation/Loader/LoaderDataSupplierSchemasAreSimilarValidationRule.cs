/*
 * Warns when a data supplier's source table schema differs too much from the primary supplier's
 * schema. Both schemas become lists of Column values, which match only on exact name and converted
 * data type. The rule counts the columns left over on the larger unmatched side. It passes when
 * that count is at most 30% of the primary column count, rounded down.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Source;

namespace ObmeDor.Core.DomainModel.Validation.Loader
{
    internal class LoaderDataSupplierSchemasAreSimilarValidationRule : IValidationRule
    {
        private readonly ISourceSchema _primaryDataSupplierSchema;
        private readonly DataSupplierSourceTableSchema _dataSupplierSourceTableSchema;

        public LoaderDataSupplierSchemasAreSimilarValidationRule(
            IValidationContext validationContext, ISourceSchema primaryDataSupplierSchema,
            DataSupplierSourceTableSchema dataSupplierSourceTableSchema)
        {
            _primaryDataSupplierSchema = primaryDataSupplierSchema;
            _dataSupplierSourceTableSchema = dataSupplierSourceTableSchema;
            ValidationContext = validationContext;
        }

        public Enum Code => ValidationCode.SourceTableSchemaTooDifferent;

        public IValidationContext ValidationContext { get; }

        public Severity Severity => Severity.Warning;

        public IStringFormatArguments MessageArguments => 
            new StringFormatArguments(_dataSupplierSourceTableSchema.DataSupplier.TableId.Table)
                .Add(_dataSupplierSourceTableSchema.DataSupplier.DataSource.Name);

        public bool? Validate()
        {
            IReadOnlyList<Column> primaryDataSupplierColumns = GetColumns(_primaryDataSupplierSchema);
            IReadOnlyList<Column> dataSupplierColumns = GetColumns(_dataSupplierSourceTableSchema.SourceTableSchema);

            return GetDifferentColumnsCount(primaryDataSupplierColumns, dataSupplierColumns) <= 
                   GetDifferenceThreshold(primaryDataSupplierColumns);
        }

        private static int GetDifferentColumnsCount(IReadOnlyList<Column> primaryDataSupplierColumns, 
            IReadOnlyList<Column> dataSupplierColumns)
        {
            // Intersect relies on Column's Equals and GetHashCode and returns distinct items, so a
            // repeated column counts once.
            int sameColumnsCount = primaryDataSupplierColumns.Intersect(dataSupplierColumns).Count();

            // The larger leftover side counts as the difference. With 10 primary columns, 9
            // supplier columns and 7 shared, this gives max(3, 2) = 3.
            return System.Math.Max(primaryDataSupplierColumns.Count - sameColumnsCount, 
                dataSupplierColumns.Count - sameColumnsCount);
        }

        private static IReadOnlyList<Column> GetColumns(ISourceSchema schema)
        {
            // Types are compared after ToModellerDataType, so two source types that convert to the
            // same value count as equal.
            return schema.Columns.Select(c => new Column(c.Name, c.DataType.ToModellerDataType()))
                .ToList();
        }

        /// <summary>
        /// The threshold depends only on the primary schema. For 10 columns it is floor(3.0) = 3.
        /// With 3 columns it is floor(0.9) = 0, so any difference fails.
        /// </summary>
        private static int GetDifferenceThreshold(IEnumerable<Column> columns) =>
            System.Decimal.ToInt32(System.Decimal.Floor(columns.Count() * DifferencePercent));

        private class Column
        {
            public Column(string columnName, DataType dataType)
            {
                ColumnName = columnName;
                DataType = dataType;
            }

            private string ColumnName { get; }
            private DataType DataType { get; }

            private bool Equals(Column other)
            {
                // string.Equals with two strings compares ordinally, so names that differ only in
                // case do not match.
                return string.Equals(ColumnName, other.ColumnName) && DataType.Equals(other.DataType);
            }

            public override bool Equals(object obj)
            {
                if (ReferenceEquals(null, obj))
                    return false;
                if (ReferenceEquals(this, obj))
                    return true;
                // Comparing exact runtime types keeps equality symmetric.
                if (obj.GetType() != GetType())
                    return false;

                return Equals((Column) obj);
            }

            public override int GetHashCode()
            {
                // The hash combines the same two values that Equals compares, as Intersect needs.
                return ColumnName.GetHashCode() ^ DataType.GetHashCode();
            }
        }

        private const decimal DifferencePercent = 0.3m;
    }
}
