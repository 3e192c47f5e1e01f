/*
 * Immutable descriptions of the two kinds of table in the tabular model, both behind
 * IModellerTable. A query table is loaded from the warehouse and carries its columns, measures,
 * hierarchies and link annotations. A calculated table is computed on the server by a DAX
 * expression over another model table. PartitionType tells the two kinds apart by the partition
 * source they need. Switch runs an action for each kind, and Match returns a value for each kind;
 * both throw for any other implementation.
 */
using System;
using System.Collections.Generic;
using GarmeFen.Core.Resources.DataSources;
using Microsoft.AnalysisServices.Tabular;
using Pelvazo.Collections;

namespace ObmeDor.Ssas.Tabular.DomainModels
{
    /// <summary>
    /// A table loaded by a query against the warehouse, with its columns, measures and hierarchies.
    /// </summary>
    public class ModellerQueryTable : IModellerTable
    {
        public ModellerQueryTable(
            string name,
            string modellerId,
            string description,
            bool isHidden,
            string sourceQuery,
            TableDataCategory dataCategory,
            IReadOnlyList<IModellerColumn> columns,
            IReadOnlyList<ModellerMeasure> measures,
            IReadOnlyList<ModellerHierarchy> hierarchies,
            IReadOnlyDictionary<string, DeepLinkAnnotation> linkAttributes)
        {
            Name = name;
            ModellerId = modellerId;
            Description = description;
            IsHidden = isHidden;
            SourceQuery = sourceQuery;
            DataCategory = dataCategory;
            Columns = columns;
            Measures = measures;
            Hierarchies = hierarchies;
            LinkAttributes = linkAttributes;
        }

        /// <summary>
        /// A query partition is filled by running SourceQuery against the warehouse.
        /// </summary>
        public PartitionSourceType PartitionType => PartitionSourceType.Query;
        public string Name { get; }
        public string ModellerId { get; }
        public string Description { get; }
        public bool IsHidden { get; }
        public string SourceQuery { get; }
        public TableDataCategory DataCategory { get; }
        public IReadOnlyList<IModellerColumn> Columns { get; }
        public IReadOnlyList<ModellerMeasure> Measures { get; }
        public IReadOnlyList<ModellerHierarchy> Hierarchies { get; }

        /// <summary>Link templates by attribute name, kept on the table as a JSON annotation.</summary>
        public IReadOnlyDictionary<string, DeepLinkAnnotation> LinkAttributes { get; }
    }

    /// <summary>
    /// A table calculated by a DAX expression over another (source) table of the model, such as a role-playing copy.
    /// </summary>
    public class ModellerCalculatedTable : IModellerTable
    {
        public ModellerCalculatedTable(
            string name,
            string modellerId,
            string sourceTableName,
            string expression,
            IReadOnlyList<ModellerHierarchy> hierarchies)
        {
            Name = name;
            ModellerId = modellerId;
            SourceTableName = sourceTableName;
            Expression = expression;
            Hierarchies = hierarchies;
        }

        /// <summary>
        /// A calculated partition is evaluated from Expression. GenerateModel sets Expression to
        /// the quoted source table name alone, so the copy holds the same rows as its source.
        /// </summary>
        public PartitionSourceType PartitionType => PartitionSourceType.Calculated;
        public string Name { get; }
        public string ModellerId { get; }
        /// <summary>
        /// The model table the copy is computed from. GenerateModel builds the hierarchies from
        /// that table's pipeline, so the copy gets the same hierarchies as its source.
        /// </summary>
        public string SourceTableName { get; }
        public string Expression { get; }
        public IReadOnlyList<ModellerHierarchy> Hierarchies { get; }
    }

    public static class ModellerTableExtensions
    {
        public static void Switch(this IModellerTable table, Action<ModellerQueryTable> queryTable, Action<ModellerCalculatedTable> calculatedTable)
        {
            switch (table)
            {
                case ModellerQueryTable q:
                    queryTable(q);
                    break;
                case ModellerCalculatedTable c:
                    calculatedTable(c);
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(table), table.GetType().Name, null);
            }
        }

        /// <summary>
        /// Dispatches in the same way as Switch but returns the chosen function's result. An
        /// unknown implementation throws instead of returning a default.
        /// </summary>
        public static T Match<T>(this IModellerTable table, Func<ModellerQueryTable, T> queryTable, Func<ModellerCalculatedTable, T> calculatedTable)
        {
            switch (table)
            {
                case ModellerQueryTable q:
                    return queryTable(q);
                case ModellerCalculatedTable c:
                    return calculatedTable(c);
                default:
                    throw new ArgumentOutOfRangeException(nameof(table), table.GetType().Name, null);
            }
        }
    }
}
