using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Resources.Query.QueryDiagnosis;
using Pelvazo.Collections;
using Pelvazo.Exceptions;
using Pelvazo.Olap.Query;
using Pelvazo.Query;
using Pelvazo.Query.QueryParts;
using Pelvazo.Text;

namespace GarmeFen.Resources.Query.QueryBuilders
{
    /// <summary>
    /// A builder for an analysis query.
    /// </summary>
    public class AnalysisQueryBuilder : QueryBuilder
    {
        public AnalysisQuery AnalysisQuery
        {
            get { return Query as AnalysisQuery; }
            private set { Query = value; }
        }

        public AnalysisQueryBuilder(AnalysisQuery analysisQuery, ICubeConnectionInfo connectionInfo)
            : base(analysisQuery, connectionInfo)
        {
            AnalysisQuery = analysisQuery;
        }

        /// <summary>
        /// Adds the set to the set list in the axis.  Creates the axis and set list if none exists.
        /// </summary>
        /// <param name="set">The set to add.</param>
        /// <param name="axisIndex">Axis to add to.</param>
        /// <param name="index">The index to insert at.  -1 will add to end of the collection.</param>
        /// <returns>The index which was inserted at.</returns>
        public int AddAxisSet(ISet set, int axisIndex, int index)
        {
            // Only the Columns value selects the column axis. Any other axis index goes to rows.
            if (axisIndex == (int)AxisEnum.Columns)
            {
                return AddColumnSet(set, index);
            }
            return AddRowSet(set, index);
        }

        /// <summary>
        /// Adds a setList to the an Axis.  Creates the Axis and setList if none exists.
        /// </summary>
        /// <param name="sets">The setList to add.</param>
        /// <param name="axisIndex">The index of the axis.  0 will be the Columns, anything else will be Rows.</param>
        /// <param name="index">Index to insert at.  -1 will put at end of Axis.</param>
        /// <returns>IndexOf inserted sets.</returns>
        public int AddAxisSets(SetList sets, int axisIndex, int index = -1)
        {
            if (axisIndex == (int)AxisEnum.Columns)
            {
                return AddColumnSets(sets, index);
            }
            return AddRowSets(sets, index);
        }

        /// <summary>
        /// Adds the set to the set list in the Column axis.  Creates the axis and set list if none exists.
        /// </summary>
        /// <param name="set">The set to add.</param>
        /// <param name="index">The index to insert at.  -1 will add to end of the collection.</param>
        /// <returns>The index which was inserted at.</returns>
        public int AddColumnSet(ISet set, int index)
        {
            EnsureColumns();
            return AddToSetList(AnalysisQuery.Axes[0].Sets, set, index, 0);
        }

        /// <summary>
        /// Adds an ISet composed of column SetComponents.
        /// </summary>
        /// <param name="index">The index to insert at.  -1 will add to end of the collection.</param>
        /// <param name="setComponents">SetComponents that should be added as columns</param>
        /// <returns>The index which was inserted at.</returns>
        public int AddColumnSet(int index, params ISetComponent[] setComponents)
        {
            EnsureColumns();
            var set = CreateSetComponentsSet(setComponents);
            return AddToSetList(AnalysisQuery.Axes[0].Sets, set, index, 0);
        }

        /// <summary>
        /// Add a setList to the Column axis.  Creates the Axis and setList if none exists.
        /// </summary>
        /// <param name="sets">The setList to add.</param>
        /// <param name="index">Index to insert at.  -1 will put at end of Axis.</param>
        /// <returns>IndexOf inserted sets.</returns>
        public virtual int AddColumnSets(SetList sets, int index)
        {
            // Unlike the other add methods, the per-set checks here do not use the axis-tagged
            // overload, so the checks happen only in this loop.
            if (AnalysisQuery.Axes.Count == 0)
            {
                AnalysisQuery.Axes.Add(new Axis(AxisEnum.Columns));
            }
            foreach (ISet set in sets.Sets)
            {
                VerifyAxisHierarchies(set, (int)AxisEnum.Columns);
            }
            // Every set is verified before any is added, so one clash adds nothing.
            return AddToSetList(AnalysisQuery.Axes[0].Sets, sets, index);
        }

        /// <summary>
        /// Adds the set to the set list in the Row axis.  Creates the axis and set list if none exists.
        /// </summary>
        /// <param name="set">The set to add.</param>
        /// <param name="index">The index to insert at.  -1 will add to end of the collection.</param>
        /// <returns>The index which was inserted at.</returns>
        public int AddRowSet(ISet set, int index)
        {
            EnsureRows();
            return AddToSetList(AnalysisQuery.Axes[1].Sets, set, index, 1);
        }

        /// <summary>
        /// Ensures that Axis 0 exists.
        /// </summary>
        public AnalysisQueryBuilder EnsureColumns()
        {
            if (AnalysisQuery.Axes.Count == 0)
            {
                AnalysisQuery.Axes.Add(new Axis(AxisEnum.Columns));
            }
            return this;
        }

        /// <summary>
        /// Ensures that Axis 1 exists.
        /// </summary>
        public AnalysisQueryBuilder EnsureRows()
        {
            // Columns are created first because rows must be at Axes[1], and the list is indexed
            // by position.
            EnsureColumns();
            if (AnalysisQuery.Axes.Count == 1)
            {
                AnalysisQuery.Axes.Add(new Axis(AxisEnum.Rows));
            }
            return this;
        }

        /// <summary>
        /// Adds an ISet composed of row SetComponents.
        /// </summary>
        /// <param name="index">The index to insert at.  -1 will add to end of the collection.</param>
        /// <param name="setComponents">SetComponents that should be added as rows</param>
        /// <returns>The index which was inserted at.</returns>
        public int AddRowSet(int index, params ISetComponent[] setComponents)
        {
            EnsureRows();
            var set = CreateSetComponentsSet(setComponents);
            return AddToSetList(AnalysisQuery.Axes[1].Sets, set, index, 1);
        }

        /// <summary>
        /// Add a setList to the Row axis.  Creates the Axis and setList if none exists.
        /// </summary>
        /// <param name="sets">The setList to add.</param>
        /// <param name="index">Index to insert at.  -1 will put at end of Axis.</param>
        /// <returns>IndexOf inserted sets.</returns>
        public int AddRowSets(SetList sets, int index)
        {
            EnsureRows();
            foreach (ISet set in sets.Sets)
            {
                VerifyAxisHierarchies(set, (int)AxisEnum.Rows);
            }
            return AddToSetList(AnalysisQuery.Axes[1].Sets, sets, index);
        }

        public virtual int AddToSetList(SetList setList, ISet set, int index, int axis)
        {
            VerifyAxisHierarchies(set, axis);
            return AddToSetList(setList, set, index);
        }

        public void AddFormattingCalculation(ICalculation calculation, int index)
        {
            // Only formatting properties, compared ignoring case, are allowed. A calculation with
            // any other property is refused.
            if (calculation.Properties.Keys.Any(outerProp =>
                    !CellSetDomGenerator.FormattingProperties.Contains(outerProp, StringComparer.OrdinalIgnoreCase)))
            {
                throw new LocalizedException("Conditional formatting fields do not accept calculations.",
                    QueryText.ErrorMessage_ConditionalFormattingFieldDoesNotAcceptCalculations,
                    Pelvazo.Query.QueryText.Error_Query);
            }
            AddCalculation(AnalysisQuery.FormattingCalculations, calculation, index);
        }

        public AnalysisQueryBuilder AddCalculation(ICalculation calculation, int index = -1)
        {
            AddCalculation(AnalysisQuery.Calculations, calculation, index);
            return this;
        }

        public void AddCalculation(SerializableUnknownTypeList<ICalculation> calculations, ICalculation calculation, int index)
        {
            // Template calculations are checked for their For, Condition and As fields before
            // insertion. Formatting properties that the template marks as calculation properties
            // are also registered as cell properties.
            if (calculation is CalculationTemplateInstance instance)
            {
                var expressionTemplate = instance.TemplateInstance.TemplateResource.ResourceForWrite;

                var forField = expressionTemplate.CalculationFields.ForField;

                if (forField.IsNotEmpty())
                {
                    // This throws only when a field with the For key exists with a type other than
                    // SetLarge. A missing For field is not rejected here.
                    if (expressionTemplate.TemplateFields.Any(kv => kv.Key == expressionTemplate.CalculationFields.ForField && kv.Value.FieldType != FieldType.SetLarge))
                    {
                        throw new InvalidOperationException("Invalid expression template. For field does not exist or is not of correct type.");
                    }

                    // An empty For field is seeded with an empty SetList so later code has a list
                    // to add to.
                    if (instance.GetInstanceValue(forField) == null)
                    {
                        instance.SetInstanceValue(forField, new SetList());
                    }
                }

                if (expressionTemplate.CalculationFields.ConditionField.IsNotEmpty()
                    && expressionTemplate.TemplateFields.None(kv =>
                        kv.Key == expressionTemplate.CalculationFields.ConditionField && (kv.Value.FieldType == FieldType.FloatReference || kv.Value.FieldType == FieldType.MemberLargeWithContext)))
                {
                    throw new InvalidOperationException("Invalid expression template. Condition field does not exists or is not of correct type.");
                }

                if (expressionTemplate.CalculationFields.AsField.IsNotEmpty()
                    && expressionTemplate.TemplateFields.None(kv => kv.Key == expressionTemplate.CalculationFields.AsField && (kv.Value.FieldType == FieldType.MemberWithContext || kv.Value.FieldType == FieldType.MemberLargeWithContext)))
                {
                    throw new InvalidOperationException("Invalid expression template. As field does not exists or is not of correct type.");
                }

                foreach (var prop in expressionTemplate.TemplateFields.Where(kv => kv.Value.CalculationProperty))
                {
                    if (prop.Value.FormattingProperty)
                    {
                        AnalysisQuery.CellProperties.Add(prop.Value.PropertyName);
                    }
                }

            }
            // Any index other than -1 is passed to Insert unchecked. -1 appends.
            if (index != -1)
            {
                calculations.Insert(index, calculation);
            }
            else
            {
                calculations.Add(calculation);
            }
        }

        /// <summary>
        /// Refuses a set whose hierarchies already sit, as non-dynamic hierarchies, on another
        /// axis.
        /// </summary>
        private void VerifyAxisHierarchies(ISet set, int axis)
        {
            //Since the Hierarchies from the cube are not on the query yet we need to get the DynamicDimensionality pre-adding it.
            var generator = new AnalysisDomGenerator(CubeDef, AnalysisQuery, Connection, null, false);

            IEnumerable<string> setHierarchies;
            var predAddset = new QueryPartWrapper(set);
            // The set is placed on the axis, wrapped, only while its dynamic dimensionality is
            // resolved. The finally block removes it again even if resolution throws, so the axis
            // is unchanged when the check ends.
            AnalysisQuery.Axes[axis].Sets.Sets.Add(predAddset);
            try
            {
                MdxQuery.CalculateDimensionality(set, Connection, Query, false);
                generator.ResolveDynamicDimensionality();
                setHierarchies = set.Dimensionality;
            }
            finally
            {
                AnalysisQuery.Axes[axis].Sets.Sets.Remove(predAddset);
            }

            // The target axis is excluded, so repeating a hierarchy on the same axis is allowed.
            // Dynamic hierarchies on other axes never clash.
            var validationResult = (from h in AnalysisQuery.Axes.Except(new[] { AnalysisQuery.Axes.ElementAtOrDefault(axis) })
                                    .SelectMany(GetNonDynamicDimensionality).Intersect(setHierarchies)
                                    select h).ToList();
            if (validationResult.Any())
            {
                // The message is singular or plural by clash count and lists the hierarchy
                // captions. For example, two clashes give the plural text with the two captions
                // joined by ", ".
                throw new OlapException("Axis dimensionality clash",
                                        string.Format(QueryText.Error_DimensionalityConflictOnHierarchyX
                                                          .OrPlural(QueryText.Error_DimensionalityConflictOnHierarchiesX,
                                                                    validationResult.Count),
                                                      validationResult.Select(h => CubeDef.GetHierarchy(h).Caption).Join(", ")),
                                        Pelvazo.Query.QueryText.Error_Query) { ErrorCode = OlapErrorCode.AxisDimensionalityClash };
            }
        }

        private static IEnumerable<string> GetNonDynamicDimensionality(Axis axis)
        {
            return from h in axis.DimensionalityDynamism()
                   where !h.IsDynamic
                   select h.ResolvedHierarchy;
        }
    }
}
