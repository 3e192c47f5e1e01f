/*
 * Immutable descriptions of the two kinds of column a tabular table can hold: a data column read
 * from a warehouse column, and a calculated column defined by a DAX expression. Both implement
 * IModellerColumn, and their values are set only by the constructors. Switch lets a caller handle
 * each kind with its own action and no casting. Any other IModellerColumn implementation makes
 * Switch throw.
 */
using System;
using Microsoft.AnalysisServices.Tabular;
using Pelvazo.Collections;

namespace ObmeDor.Ssas.Tabular.DomainModels
{
    /// <summary>
    /// A column loaded from a warehouse column of the table's query.
    /// </summary>
    public partial class ModellerDataColumn : IModellerColumn
    {
        public ModellerDataColumn(
            string name,
            DataType dataType,
            string description,
            string modellerId,
            string sourceColumn,
            ColumnDataCategory dataCategory,
            bool isHidden,
            Maybe<string> sortByColumn,
            AggregateFunction summarizeBy,
            bool isKey,
            bool isAvailableInMdx)
        {
            Name = name;
            DataType = dataType;
            Description = description;
            ModellerId = modellerId;
            SourceColumn = sourceColumn;
            DataCategory = dataCategory;
            IsHidden = isHidden;
            SortByColumn = sortByColumn;
            SummarizeBy = summarizeBy;
            IsKey = isKey;
            IsAvailableInMdx = isAvailableInMdx;
        }

        public string Name { get; }
        public DataType DataType { get; }
        public string Description { get; }
        /// <summary>
        /// GenerateModel fills this with the column id as text, Name with the column's display name
        /// and SourceColumn with its database name.
        /// </summary>
        public string ModellerId { get; }
        public string SourceColumn { get; }
        public ColumnDataCategory DataCategory { get; }
        public bool IsHidden { get; }

        /// <summary>The name of the column this one sorts by, if any.</summary>
        public Maybe<string> SortByColumn { get; }
        public AggregateFunction SummarizeBy { get; }
        public bool IsKey { get; }
        public bool IsAvailableInMdx { get; }
    }

    /// <summary>
    /// A column calculated by a DAX expression over the table's other columns (composite relationship keys).
    /// </summary>
    public class ModellerCalculatedColumn : IModellerColumn
    {
        public ModellerCalculatedColumn(string name, string expression, bool isHidden)
        {
            Name = name;
            Expression = expression;
            IsHidden = isHidden;
        }

        public string Name { get; }
        public string Expression { get; }
        public bool IsHidden { get; }

        /// <summary>Calculated columns are known by their name.</summary>
        public string ModellerId => Name;
        /// <summary>
        /// A calculated column never summarizes, whatever its values.
        /// </summary>
        public AggregateFunction SummarizeBy => AggregateFunction.None;
    }

    public static class ModellerColumnExtensions
    {
        /// <summary>
        /// Exactly one of the two actions runs, chosen by the runtime type. Any other
        /// implementation throws ArgumentOutOfRangeException carrying the type's name.
        /// </summary>
        public static void Switch(this IModellerColumn column, Action<ModellerDataColumn> dataColumn, Action<ModellerCalculatedColumn> calculatedColumn)
        {
            switch (column)
            {
                case ModellerDataColumn d:
                    dataColumn(d);
                    break;
                case ModellerCalculatedColumn c:
                    calculatedColumn(c);
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(column), column.GetType().Name, null);
            }
        }
    }
}
