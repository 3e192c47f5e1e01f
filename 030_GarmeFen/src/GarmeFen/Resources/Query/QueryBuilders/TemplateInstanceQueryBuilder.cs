/*
 * Fills the named fields of a typed template instance with values. These can be query parts,
 * formulas, tuples or set lists, and each is checked against the field's declared type and
 * dimension type. AssignQueryPart validates a part in the context of the surrounding query. For
 * analysis queries it briefly puts a QueryPartWrapper into the field, then puts the old value back
 * in a finally block. The field gets the new part only after every check has passed. The Internal
 * methods change the instance directly, without the base builder or the field checks. The
 * extension class sets the instance's dimensionality.
 */
using System;
using System.Linq;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Resources.DataSources;
using Pelvazo.Collections;
using Pelvazo.Exceptions;
using Pelvazo.Olap.Query;
using Pelvazo.Query;
using Pelvazo.Query.Diagnosis;
using Pelvazo.Query.QueryParts;
using Pelvazo.Query.QueryParts.TemplateInstances;
using Pelvazo.Text;
using Tuple = Pelvazo.Query.QueryParts.Tuple;

namespace GarmeFen.Resources.Query.QueryBuilders
{
    /// <summary>
    /// A Query Builder for Template Instances
    /// </summary>
    public class TemplateInstanceQueryBuilder : QueryPartBuilder
    {
        public TemplateInstanceQueryBuilder(IMdxQuery mdxQuery, TypedTemplateInstance typedTemplateInstance,
            ICubeConnectionInfo connectionInfo) : base(mdxQuery, connectionInfo)
        {
            TemplateInstance = typedTemplateInstance;
        }

        public TypedTemplateInstance TemplateInstance { get; }

        /// <summary>
        /// Builds a fresh template instance from the given id and wraps it in a builder for the
        /// given query.
        /// </summary>
        public static TemplateInstanceQueryBuilder For(Guid id, ICubeConnectionInfo connection, IMdxQuery query)
        {
            return new TemplateInstanceQueryBuilder(query, id.CreateTemplateInstance(), connection);
        }

        public TemplateInstanceQueryBuilder AssignQueryPart(string key, IQueryPart queryPart)
        {
            // The previous value is kept so each temporary wrapper can be swapped back out.
            var oldQueryPart = TemplateInstance.GetInstanceValue(key);

            if (Query is AnalysisQuery)
            {
                // With an analysis query, the part is placed in the field while its dimensionality
                // is calculated, so the calculation sees it where it will sit in the query.
                var wrappedQueryPart = new QueryPartWrapper(queryPart);
                TemplateInstance.SetInstanceValue(key, wrappedQueryPart);
                try
                {
                    MdxQuery.CalculateDimensionality(queryPart, Connection, Query, false);
                }
                finally
                {
                    // The old value is restored even if the calculation throws, so a failed
                    // assignment leaves the field as it was.
                    TemplateInstance.SetInstanceValue(key, oldQueryPart);
                }
            }
            else
            {
                MdxQuery.CalculateDimensionality(queryPart, Connection, Query, false);
            }

            // A fuller diagnosis runs only when NotVerifiedByDimensionalityCalculation returns
            // true for the part.
            if (NotVerifiedByDimensionalityCalculation(queryPart))
            {
                IQueryDiagnosisContainer diagnosisContainer = QueryDiagnosis.QueryDiagnosisContainer.ForQuery(
                    Query, Connection, false);
                diagnosisContainer.ThrowOnDiagnosisFailure = true;

                if (Query is AnalysisQuery)
                {
                    var wrappedQueryPart = new QueryPartWrapper(queryPart);
                    TemplateInstance.SetInstanceValue(key, wrappedQueryPart);
                    // Resetting IsValid and running the traversal with the clear-validated step
                    // makes Diagnose examine the part afresh rather than rely on earlier state.
                    // The wrapper is put in the field again for the same reason as above.
                    queryPart.IsValid = null;
                    try
                    {
                        QueryPartTraversal.RecurseOnQuery(queryPart, null, null, null,
                                                          MdxQuery.ClearQueryPartValidatedPostTraverseProcess, null, out _, 0);
                        diagnosisContainer.Diagnose(queryPart);
                    }
                    finally
                    {
                        TemplateInstance.SetInstanceValue(key, oldQueryPart);
                    }
                }
                else
                {
                    queryPart.IsValid = null;
                    QueryPartTraversal.RecurseOnQuery(queryPart, null, null, null,
                                                      MdxQuery.ClearQueryPartValidatedPostTraverseProcess, null, out _, 0);
                    diagnosisContainer.Diagnose(queryPart);
                }
            }

            // The dimension-type and field-type checks run last. Only if they pass is the real
            // part stored in the field on the next line.
            ValidateQueryPartAgainstDimensionType(queryPart, TemplateInstance, key);

            TemplateInstance.SetInstanceValue(key, queryPart);

            return this;
        }

        /// <summary>
        /// Stores the value as given, without any dimension-type or field-type check.
        /// </summary>
        public TemplateInstanceQueryBuilder AssignValue(string key, object value)
        {
            TemplateInstance.SetInstanceValue(key, value);
            return this;
        }

        public TemplateInstanceQueryBuilder AddToFormula(string key, params IQueryPart[] formulaComponents)
        {
            // Each component is passed with the default index of -1.
            formulaComponents.ForEach(fc => AddToFormula(key, fc));
            return this;
        }

        public TemplateInstanceQueryBuilder AddToFormula(string key, IQueryPart formulaComponent, int index = -1)
        {
            // The formula type defaults to member-with-context when the key is not a declared
            // field. A declared field of type MemberWithContext gives MemberWithContext; any other
            // field type gives SetWithContext.
            var formulaType = FormulaType.MemberWithContext;
            if (TemplateInstance.Fields.ContainsKey(key))
            {
                formulaType = TemplateInstance.GetFieldType(key) == FieldType.MemberWithContext
                                  ? FormulaType.MemberWithContext
                                  : FormulaType.SetWithContext;
            }

            AddToFormula(formulaType, key, formulaComponent, index);
            return this;
        }

        public TemplateInstanceQueryBuilder AddToFormula(FormulaType type, string key,
            IQueryPart formulaComponent, int index = -1)
        {
            // A field value that is not already a FormulaMember is replaced by a new, empty
            // formula. Its caption is built from the instance name and the field name.
            if (!(TemplateInstance.GetInstanceValue(key) is FormulaMember))
            {
                TemplateInstance.SetInstanceValue(key,
                    new FormulaMember(new Formula(type),
                        new LocalizableString(TemplateInstanceText.ReferenceableTemplateFormula.FormatWith(
                            new object[] { TemplateInstance.Name, TemplateInstance.Fields[key].Name }))));
            }

            var formula = (FormulaMember)TemplateInstance.GetInstanceValue(key);

            // The actual insertion goes through the base builder, using the formula and its
            // template field container.
            AddToFormula(formula.Formula, formula.TemplateFieldContainer, formulaComponent, index);

            return this;
        }

        public TemplateInstanceQueryBuilder InternalAddToFormula(FormulaType type, string key,
            IQueryPart formulaComponent, int index = -1)
        {
            if (!(TemplateInstance.GetInstanceValue(key) is FormulaMember))
            {
                TemplateInstance.SetInstanceValue(key,
                    new FormulaMember(new Formula(type),
                        new LocalizableString(TemplateInstanceText.ReferenceableTemplateFormula.FormatWith(
                            new object[] { TemplateInstance.Name, TemplateInstance.Fields[key].Name }))));
            }

            var formula = (FormulaMember)TemplateInstance.GetInstanceValue(key);

            // Only an index inside the current components inserts. Anything else appends,
            // including -1 or an index equal to Count; with 3 components, index 3 appends.
            if (index >= 0 && index < formula.Formula.Components.Count)
            {
                formula.Formula.Insert(index, formulaComponent);
            }
            else
            {
                formula.Formula.Add(formulaComponent);
            }
            return this;
        }

        public TemplateInstanceQueryBuilder AddToTuple(string key, ISetComponent setComponent, int index)
        {
            // A field value that is not already a Tuple is replaced by an empty Tuple before the
            // component is added.
            if (!(TemplateInstance.GetInstanceValue(key) is Tuple))
            {
                TemplateInstance.SetInstanceValue(key, new Tuple());
            }

            var tuple = (Tuple)TemplateInstance.GetInstanceValue(key);

            AddToTuple(tuple, setComponent, index);
            return this;
        }

        public int AddToSetList(string key, SetList sets, int index)
        {
            // A null list is rejected at once. An empty list adds nothing and returns 0.
            if (sets == null)
            {
                throw new ArgumentNullException("sets");
            }

            int minIndex = int.MaxValue;
            int actualIndex = 0;
            foreach (ISet set in sets.Sets)
            {
                // Each set is added at the same requested index through the single-set overload,
                // and the index from the last call is returned.
                actualIndex = AddToSetList(key, set, index);
                minIndex = Math.Min(minIndex, index);
            }
            return actualIndex;
        }

        /// <summary>
        /// Appends without validation and without the base builder's index handling.
        /// </summary>
        public TemplateInstanceQueryBuilder InternalAddToSetList(string key, ISet set)
        {
            if (!(TemplateInstance.GetInstanceValue(key) is SetList))
            {
                TemplateInstance.SetInstanceValue(key, new SetList());
            }

            var setList = (SetList)TemplateInstance.GetInstanceValue(key);
            setList.Sets.Add(set);

            return this;
        }

        public int AddToSetList(string key, ISet set, int index)
        {
            // Validation comes before the field is touched, so a rejected set leaves a non-SetList
            // value in place.
            ValidateQueryPartAgainstDimensionType(set, TemplateInstance, key);

            if (!(TemplateInstance.GetInstanceValue(key) is SetList))
            {
                TemplateInstance.SetInstanceValue(key, new SetList());
            }

            var setList = (SetList)TemplateInstance.GetInstanceValue(key);

            return AddToSetList(setList, set, index);
        }

        private void ValidateQueryPartAgainstDimensionType(IQueryPart queryPart, TypedTemplateInstance typedTemplateInstance, string key)
        {
            // The dimension-type check applies only when the field declares a dimension type.
            if (typedTemplateInstance.Fields[key].DimensionType.IsNotEmpty())
            {

                var dimension = queryPart as Dimension;
                // A whole dimension is compared by its type in the cube definition. Any other part
                // is checked only if it has exactly one hierarchy, using the data manager. Parts
                // with zero or several hierarchies skip the dimension-type check.
                if (dimension != null)
                {
                    if (CubeDef.GetDimension(dimension.UniqueName).Type != typedTemplateInstance.Fields[key].DimensionType)
                    {
                        throw new LocalizedException("Query part doesn't match placeholder dimension type",
                                                     QueryText.Error_QueryPartDoesNotMatchOnDimensionType,
                                                     Pelvazo.Query.QueryText.Error_Query);
                    }
                }
                else if (queryPart.Dimensionality.Count == 1)
                {
                    var manager = Connection.CreateAmoDataManager();
                    if (!manager.ValidateHierarchyForDimensionType(queryPart.Dimensionality.Single(),
                                                                   typedTemplateInstance.Fields[key].DimensionType))
                    {
                        throw new LocalizedException("Query part doesn't match placeholder dimension type",
                                                     QueryText.Error_QueryPartDoesNotMatchOnDimensionType,
                                                     Pelvazo.Query.QueryText.Error_Query);
                    }
                }
            }

            // The field-type check runs in every case, whether or not a dimension type is
            // declared.
            VerifyQueryPartForField(typedTemplateInstance.Fields[key].FieldType, queryPart);
        }
    }

    public static class TemplateInstanceQueryBuilderExtensions
    {
        /// <summary>
        /// A shorthand that sets the instance's dimensionality to the measures dimension alone.
        /// </summary>
        public static TemplateInstanceQueryBuilder MeasuresDimensionality(this TemplateInstanceQueryBuilder templateBuilder)
            => templateBuilder.SetDimensionality("[Measures]");

        public static TemplateInstanceQueryBuilder SetDimensionality(this TemplateInstanceQueryBuilder templateBuilder, params string[] dimensionality)
        {
            // Initialises the instance's Dimensionality from the given hierarchy names, and
            // returns the same builder so calls can be chained.
            templateBuilder.TemplateInstance.Dimensionality.Init(dimensionality);
            return templateBuilder;
        }
    }
}
