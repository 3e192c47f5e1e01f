/*
 * Orders name-keyed template fields for presentation by chaining tie-breakers with
 * null-coalescing, where each helper returns null when it cannot decide and hands over to the
 * next. Fields with null values come first and are ordered by name among themselves. The rest are
 * ordered by ascending SortOrder, then by the position of their type in Groupings. After that come
 * the default field, then required before optional fields, and finally ordinal name.
 */
#region

using Pelvazo.Collections;
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Query.QueryParts;

#endregion

namespace GarmeFen.Presentation.TemplateInstances
{
    public class FieldSorter : IComparer<KeyValuePair<string, ExpressionTemplateField>>
    {
        /// <summary>
        /// A field ranks by the position of the inner list holding its type, so types in the same
        /// inner list tie here and fall through to later tie-breakers.
        /// </summary>
        private static readonly List<List<FieldType>> Groupings = new List<List<FieldType>>
            {
                new List<FieldType>
                    {
                        FieldType.OneDataPerPeriode,
                        FieldType.AccumulationsDataValue,
                        FieldType.OneRevisionDataPerPeriode,
                        FieldType.GroupColumn,
                        FieldType.GroupRow,
                        FieldType.Time
                    },
                new List<FieldType> {FieldType.Selector},
                new List<FieldType> {FieldType.OtherValue},
                new List<FieldType>
                    {
                        FieldType.ArithmeticalIndex,
                        FieldType.ArithmeticalPercent,
                        FieldType.DoubleQuantity,
                        FieldType.ArithmeticalCalc,
                        FieldType.ArithmeticalMean,
                        FieldType.ArithmeticalStandardDeviation,
                        FieldType.ArithmeticalMedian,
                        FieldType.IntegerQuantity,
                        FieldType.BooleanValue,
                        FieldType.DurationCalculation,
                        FieldType.DoubleQuantityRevisions,
                        FieldType.IntegerList,
                        FieldType.FixedCurrency,
                        FieldType.VariableCurrency
                    },
                new List<FieldType> {FieldType.Calculation},
                new List<FieldType> {FieldType.List}
            };

        /// <summary>
        /// Name of the default field; once sort order and group tie, the entry with this key sorts
        /// first.
        /// </summary>
        private readonly string ff;

        public FieldSorter(string defaultField)
        {
            ff = defaultField;
        }

        public int Compare(KeyValuePair<string, ExpressionTemplateField> x, KeyValuePair<string, ExpressionTemplateField> y)
        {
            return CompareSame(x.Key, y.Key)
                   ?? CompareNullValue(x.Value, y.Value)
                   ?? (x.Value == null ? CompareName(x.Key, y.Key) : null as int?)
                   ?? CompareSortOrder(x.Value, y.Value)
                   ?? CompareType(GroupIndex(x.Value), GroupIndex(y.Value))
                   ?? CompareDefaultField(x.Key, y.Key)
                   ?? CompareOptionalStatus(x.Value, y.Value)
                   ?? CompareName(x.Key, y.Key);
        }

        /// <summary>
        /// Equal keys give 0 at once, before any value is examined.
        /// </summary>
        private static int? CompareSame(string x, string y) => x == y ? 0 : null as int?;

        private static int? CompareSortOrder(ExpressionTemplateField x, ExpressionTemplateField y)
        {
            var compare = x.SortOrder.CompareTo(y.SortOrder);
            return compare == 0 ? null as int? : compare;
        }

        private int? CompareDefaultField(string x, string y)
        {
            // Equal keys were already settled by CompareSame, so at most one side can match here.
            if (x == ff)
                return -1;
            return y == ff ? 1 : null as int?;
        }

        private static int? CompareOptionalStatus(ExpressionTemplateField x, ExpressionTemplateField y)
        {
            if (x.Optional == y.Optional) return null;
            // If x is optional and y is not, this gives 1, so required fields come first.
            return x.Optional ? 1 : y.Optional ? -1 : null as int?;
        }

        private static int? CompareNullValue(ExpressionTemplateField x, ExpressionTemplateField y)
        {
            return x == null && y != null ? -1 : x != null && y == null ? 1 : null as int?;
        }

        /// <summary>
        /// For example, a Time field (group 0) against a DoubleQuantity field (group 3) compares
        /// negative, so Time sorts first.
        /// </summary>
        private static int? CompareType(int x, int y) => x.CompareTo(y) == 0 ? null as int? : x.CompareTo(y);

        private static int GroupIndex(ExpressionTemplateField field)
        {
            return Groupings.IndexOf(
                grouping => grouping.Contains(field.FieldType));
        }

        /// <summary>
        /// Ordinal comparison is case-sensitive by code point, so "Zeta" sorts before "alpha".
        /// </summary>
        private static int CompareName(string x, string y) => string.Compare(x, y, StringComparison.Ordinal);
    }
}
