/*
 * Orders template fields, given as key/field pairs, through a chain of comparison steps. Each step
 * returns null when it cannot decide, and the next step then runs. The steps compare, in turn:
 * equal keys, null fields, sort order, type group, the default field, optional status, and finally
 * the key by ordinal comparison. Both the default field name and the static type groupings shape
 * the result, so the same fields can sort differently under another default field.
 */
using System;
using System.Collections.Generic;
using Pelvazo.Collections;

namespace Pelvazo.Query.QueryParts
{
    public class FieldSorter : IComparer<KeyValuePair<string, ExpressionTemplateField>>
    {
        /// <summary>
        /// Field types ranked by the position of their group, not by their place inside a group.
        /// For example, Color and ReferencePin share rank 0 and tie on type, while Dimension and
        /// Numeric share rank 3. A field type added to FieldType but not to any group here has no
        /// group to match.
        /// </summary>
        private static readonly List<List<FieldType>> Groupings = new List<List<FieldType>>(6)
                                                                  {
                                                                      new List<FieldType>(6)
                                                                      {
                                                                          FieldType.UserInput,
                                                                          FieldType.Color,
                                                                          FieldType.GeneratedUserInput,
                                                                          FieldType.ReferenceMember,
                                                                          FieldType.ReferenceSet,
                                                                          FieldType.ReferencePin
                                                                      },
                                                                      new List<FieldType>(1) { FieldType.GeneratedNumeric },
                                                                      new List<FieldType>(1) { FieldType.DropDown },
                                                                      new List<FieldType>(15)
                                                                      {
                                                                          FieldType.Dimension,
                                                                          FieldType.Hierarchy,
                                                                          FieldType.Level,
                                                                          FieldType.Member,
                                                                          FieldType.ReferenceSetComponent,
                                                                          FieldType.Measure,
                                                                          FieldType.DimensionAttribute,
                                                                          FieldType.MeasureGroup,
                                                                          FieldType.MemberProperty,
                                                                          FieldType.Tuple,
                                                                          FieldType.CalculationSetList,
                                                                          FieldType.DrillthroughOverrideSetList,
                                                                          FieldType.SetList,
                                                                          FieldType.Boolean,
                                                                          FieldType.Numeric
                                                                      },
                                                                      new List<FieldType>(1) { FieldType.RadioButton },
                                                                      new List<FieldType>(1) { FieldType.CheckBox }
                                                                  };
        /// <see cref="ExpressionTemplateField.DefaultFieldName">primary field</see>
        private string _defaultField;

        public FieldSorter(string defaultField)
        {
            _defaultField = defaultField;
        }

        /// <summary>
        /// Example with equal SortOrder: a Dimension field (group 3) against a UserInput field
        /// (group 0) gives UserInput first. If both were Dimension fields, the default field would
        /// win, then a required field would go before an optional one, and then the keys would be
        /// compared ordinally. When both values are null, the third step orders them by key, so the
        /// later steps, which read members of the fields, are not reached with null.
        /// </summary>
        public int Compare(KeyValuePair<string, ExpressionTemplateField> x, KeyValuePair<string, ExpressionTemplateField> y)
        {
            return CompareSame(x.Key, y.Key)
                   ??
                   CompareNullValue(x.Value, y.Value)
                   ??
                   (x.Value == null ? CompareName(x.Key, y.Key) : (int?)null)
                   ??
                   CompareSortOrder(x.Value, y.Value)
                   ??
                   CompareType(GroupIndex(x.Value), GroupIndex(y.Value))
                   ??
                   CompareDefaultField(x.Key, y.Key)
                   ??
                   CompareOptionalStatus(x.Value, y.Value)
                   ??
                   CompareName(x.Key, y.Key);
        }

        /// <summary>
        /// Returns 0 only for identical keys, which in a dictionary of fields means the same entry
        /// is being compared with itself.
        /// </summary>
        private static int? CompareSame(string x, string y)
        {
            if (x == y)
            { return 0; }
            return null;
        }

        /// <summary>
        /// Lower SortOrder values sort first. This step outranks the type grouping, so SortOrder
        /// always takes precedence over field type.
        /// </summary>
        private static int? CompareSortOrder(ExpressionTemplateField x, ExpressionTemplateField y)
        {
            var result = x.SortOrder.CompareTo(y.SortOrder);
            if (result != 0)
            { return result; }
            return null;
        }

        /// <summary>
        /// The key that matches the default field sorts before any other key. Equal keys were
        /// already settled by CompareSame, so both x and y cannot match here.
        /// </summary>
        private int? CompareDefaultField(string x, string y)
        {
            if (x == _defaultField)
            { return -1; }
            if (y == _defaultField)
            { return 1; }
            return null;
        }

        /// <summary>
        /// Required fields, where Optional is false, sort before optional ones.
        /// </summary>
        private static int? CompareOptionalStatus(ExpressionTemplateField x, ExpressionTemplateField y)
        {
            if (x.Optional != y.Optional)
            {
                if (x.Optional == false)
                { return -1; }
                return 1;
            }
            return null;
        }

        /// <summary>
        /// Null fields sort first. When both are null, the next step orders them by key name, so
        /// the later steps never see a null field.
        /// </summary>
        private static int? CompareNullValue(ExpressionTemplateField x, ExpressionTemplateField y)
        {
            if (x == null && y != null)
            { return -1; }
            if (x != null && y == null)
            { return 1; }
            return null;
        }

        /// <summary>
        /// Compares group positions, so group 0 (the user-input types) sorts ahead of group 5
        /// (CheckBox).
        /// </summary>
        private static int? CompareType(int x, int y)
        {
            if (x.CompareTo(y) != 0)
            { return x.CompareTo(y); }
            return null;
        }

        /// <summary>
        /// The index of the first grouping whose list contains the field's type.
        /// </summary>
        private static int GroupIndex(ExpressionTemplateField field)
        {
            return Groupings.IndexOf(grouping => grouping.Contains(field.FieldType));
        }

        /// <summary>
        /// Ordinal comparison gives a culture-independent, case-sensitive final tie-break.
        /// </summary>
        private static int CompareName(string x, string y)
        {
            return String.Compare(x, y, StringComparison.Ordinal);
        }
    }
}
