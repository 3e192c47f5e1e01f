/*
 * Collects the names of measure groups that a query refers to, by walking its query parts with a
 * visitor. Each visit method returns a lazily evaluated name sequence. The base traversal combines
 * child results with Union, so duplicates drop out. Names come from explicit measure groups, from
 * measures and the default measure looked up in the cube definition, from measures-only levels and
 * from template field values. A subclass skips Boolean templates and Boolean formula members.
 */
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using GarmeFen.Core.Resources.DataSources;
using Pelvazo.Query;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.QueryParts;
using Pelvazo.Text;
using Pelvazo.Collections.Trees;
using GarmeFen.Resources;

namespace Pelvazo.Olap.Query
{
    public static class MeasureGroupNames
    {
		/// <summary>
		/// Extension form that starts from the query's own parts.
		/// </summary>
		public static IEnumerable<string> GetMeasureGroupNames(this IMdxQuery query, ICubeConnectionInfo connectionInfo)
		{
			return GetMeasureGroupNames(query.QueryParts, connectionInfo);
		}

		public static IEnumerable<string> GetNonBooleanMeasureGroupNames(IEnumerable<IQueryPart> queryParts, ICubeConnectionInfo connectionInfo)
		{
			// When the factory returns null, a NullCubeDefinition is used, so the visitor always
			// has a definition to query.
			ICubeDefinition cubeDef = CubeDefinitionFactory.GetCubeDef(connectionInfo) ?? new NullCubeDefinition(connectionInfo);
			var visitor = new NonBooleanMeasureGroupFinder(cubeDef);
			return visitor.Visit(queryParts);
		}

		public static IEnumerable<string> GetMeasureGroupNames(IEnumerable<IQueryPart> queryParts, ICubeConnectionInfo connectionInfo)
		{
			ICubeDefinition cubeDef = CubeDefinitionFactory.GetCubeDef(connectionInfo) ?? new NullCubeDefinition(connectionInfo);
			var visitor = new MeasureGroupFinder(cubeDef);
			return visitor.Visit(queryParts);
		}

        private class MeasureGroupFinder : TraversingQueryVisitor<IEnumerable<string>>
        {
            private ICubeDefinition _cubeDef;

            public MeasureGroupFinder(ICubeDefinition cubeDef)
            {
                _cubeDef = cubeDef;
            }

            /// <summary>
            /// Explicit measure-group nodes contribute their name directly, without consulting the
            /// cube.
            /// </summary>
            public override IEnumerable<string> MeasureGroup(MeasureGroup measureGroup)
            {
                yield return measureGroup.MeasureGroupName;
            }

            /// <summary>
            /// This is an iterator, so the cube lookup runs only when the caller enumerates. A
            /// measure the cube does not know, or one whose group fails IsNotEmpty, contributes
            /// nothing.
            /// </summary>
            public override IEnumerable<string> Measure(Measure measure)
            {
                string measureGroupName = _cubeDef.GetMeasure(measure.UniqueName)?.MeasureGroup;
                if (measureGroupName.IsNotEmpty())
                {
                    yield return measureGroupName;
                }
            }

            /// <summary>
            /// Only the exact text "[Measures]" is matched, case-sensitively; it then stands for
            /// the cube's default measure's group, if it has one.
            /// </summary>
            public override IEnumerable<string> Hierarchy(Hierarchy hierarchy)
            {
                if (hierarchy.UniqueName == "[Measures]")
                {
                    if ((_cubeDef.DefaultMeasure?.MeasureGroup).IsNotEmpty())
                        yield return _cubeDef.DefaultMeasure.MeasureGroup;
                }
            }

            /// <summary>
            /// A measures-only level means every measure group that has relationships in the cube.
            /// </summary>
            public override IEnumerable<string> Level(Level level)
            {
                if (QueryPart.IsMeasuresOnly(level.Dimensionality))
                    return _cubeDef.GetMeasureGroupRelationships().Keys;
                return DefaultReturnValue;
            }

            /// <summary>
            /// Only field values that are query parts are visited. The dimension-override field is
            /// always left out, so its value adds no groups.
            /// </summary>
            public override IEnumerable<string> NumericTemplate(NumericTemplateInstance numericTemplateInstance)
            {
				if (ResourceSwitch.ConsistentMeasureGroupOrder.Enabled)
				{
                    var fields = numericTemplateInstance.Fields;

                    //ensure consistent ordering (alphabetical) with some options anchored at the top
                    return base.Visit(fields
                        .OrderBy(f => f, new FieldSorter(numericTemplateInstance.TemplateResource?.DefaultField))
                        .Where(field => field.Key != numericTemplateInstance.TemplateResource?.DimensionOverrideField)
                        .Select(f => (object)numericTemplateInstance.GetInstanceValue(f.Key))
                        .OfType<IQueryPart>());
                }

                // Without the switch, the instance values are visited in the order the dictionary
                // enumerates them.
                return base.Visit(numericTemplateInstance.TemplateInstance.InstanceValues
					.Where(field => field.Key != numericTemplateInstance.TemplateResource?.DimensionOverrideField)
					.Values()
					.OfType<IQueryPart>());
            }

            /// <summary>
            /// An empty iterator, used as the result for nodes that name no group.
            /// </summary>
            protected override IEnumerable<string> DefaultReturnValue
            {
                get { yield break; }
            }

            /// <summary>
            /// Enumerable.Union removes duplicates and keeps first-seen order, so the order of the
            /// result follows the order of the visit.
            /// </summary>
            protected override IEnumerable<string> Aggregate(IEnumerable<string> one, IEnumerable<string> two)
            {
                return one.Union(two);
            }
        }

        /// <summary>
        /// Same collection, but the result for Boolean templates and Boolean formula members is
        /// empty.
        /// </summary>
        private class NonBooleanMeasureGroupFinder : MeasureGroupFinder
        {
            public NonBooleanMeasureGroupFinder(ICubeDefinition cubeDef) : base(cubeDef)
            {}

            /// <summary>
            /// Returning DefaultReturnValue without calling base means nothing beneath a Boolean
            /// template is visited.
            /// </summary>
            public override IEnumerable<string> Template(TypedTemplateInstance typedTemplateInstance)
            {
                if (typedTemplateInstance is BooleanTemplateInstance)
                    return DefaultReturnValue;
                else
                    return base.Template(typedTemplateInstance);
            }

            /// <summary>
            /// A Boolean formula contributes no groups, and neither do the parts it references.
            /// </summary>
            public override IEnumerable<string> FormulaMember(FormulaMember formulaMember)
            {
                if(formulaMember.Formula.Type == FormulaType.Boolean)
                    return DefaultReturnValue;
                return base.FormulaMember(formulaMember);
            }
        }
    }
}
