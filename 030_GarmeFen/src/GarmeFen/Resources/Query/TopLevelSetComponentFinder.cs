/*
 * Walks a SetList with a traversing query visitor and collects the set components that are part of
 * its structure. A component counts only when it sits in a singular dimensionality group and no
 * query-time template reshapes it. Each override returns a sequence for one kind of query part,
 * and Aggregate concatenates the sequences that child visits produce. Query parts with no override
 * yield DefaultReturnValue, which is empty.
 */
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using Pelvazo.Query;
using Pelvazo.Query.QueryParts;

namespace GarmeFen.Resources.Query
{
    public class TopLevelSetComponentFinder : TraversingQueryVisitor<IEnumerable<ISetComponent>>
    {
        /// <summary>
        /// Private so that Find is the only way in, and it creates a fresh finder for each search.
        /// </summary>
        private TopLevelSetComponentFinder()
        {
        }
        /// <summary>
        /// The list is visited through the SetList override, so only singular dimensionality groups
        /// are searched from the start.
        /// </summary>
        public static IEnumerable<ISetComponent> Find(SetList findIn)
            => new TopLevelSetComponentFinder().Visit(findIn);

        /// <summary>
        /// Formula members, calculated member instances, member properties, measures and summary
        /// reference members are returned as they are, with no template check.
        /// </summary>
        public override IEnumerable<ISetComponent> FormulaMember(FormulaMember formulaMember)
        {
            yield return formulaMember;
        }

        /// <summary>
        /// Dimensions, hierarchies, members, reference members and member templates are returned
        /// only through IfSingular.
        /// </summary>
        public override IEnumerable<ISetComponent> Dimension(Dimension dimension)
            => IfSingular(dimension);

        public override IEnumerable<ISetComponent> Hierarchy(Hierarchy hierarchy)
            => IfSingular(hierarchy);

        public override IEnumerable<ISetComponent> Member(Member member)
            => IfSingular(member);

        public override IEnumerable<ISetComponent> PelvazoCalculatedMember(PelvazoCalculatedMemberInstance pelvazoCalculatedMemberInstance)
        {
            yield return pelvazoCalculatedMemberInstance;
        }

        public override IEnumerable<ISetComponent> ReferenceMember(ReferenceMember member)
            => IfSingular(member);

        /// <summary>
        /// Only a simple set-list wrapper or the system Intersect template is looked into, through
        /// its default field value. Any other set template contributes nothing, and so does a
        /// wrapper whose default value is not an IQueryPart.
        /// </summary>
        public override IEnumerable<ISetComponent> SetTemplate(SetTemplateInstance setTemplateInstance)
        {
            if (setTemplateInstance.IsSimpleSetListWrapper() || setTemplateInstance.IsSystemTemplate(SystemResources.Intersect))
            {
                if (setTemplateInstance.DefaultFieldInstanceValue is IQueryPart bestGuess)
                {
                    return Visit(bestGuess);
                }
            }
            return Enumerable.Empty<ISetComponent>();
        }

        /// <summary>
        /// Typed templates and numeric templates yield nothing, so nothing nested inside them is
        /// collected.
        /// </summary>
        public override IEnumerable<ISetComponent> Template(TypedTemplateInstance typedTemplateInstance)
        {
            yield break;
        }

        public override IEnumerable<ISetComponent> MemberTemplate(MemberTemplateInstance memberTemplateInstance)
            => IfSingular(memberTemplateInstance);

        public override IEnumerable<ISetComponent> MemberProperty(MemberProperty property)
        {
            yield return property;
        }

        public override IEnumerable<ISetComponent> Measure(Measure measure)
        {
            yield return measure;
        }

        public override IEnumerable<ISetComponent> NumericTemplate(NumericTemplateInstance numericTemplateInstance)
        {
            yield break;
        }


        /// <summary>
        /// Sets are grouped by dimensionality, only singular groups are kept and flattened, and
        /// those sets are visited in turn.
        /// </summary>
        public override IEnumerable<ISetComponent> SetList(SetList sets)
        {
            var singularSets = sets.Sets.GroupByDimensionality()
                .Where(g => g.IsSingular())
                .Flatten();
            return Visit(singularSets);
        }

        public override IEnumerable<ISetComponent> SummaryReferenceMember(SummaryReferenceMember member)
        {
            yield return member;
        }

        /// <summary>
        /// All is true on an empty collection, so a component with no template instances passes. A
        /// single instance that is not a MemberTemplateInstance drops the component.
        /// </summary>
        private static IEnumerable<ISetComponent> IfSingular<T>(T component)
            where T : ISetComponent, ITemplateAugmentable
        {
            //is singular only if there are no query-time template augmentations to alter structure
            if (component.TemplateInstances.All(ti => ti is MemberTemplateInstance))
            {
                yield return component;
            }
        }

        /// <summary>
        /// Parts with no override contribute an empty sequence rather than null, so Concat in
        /// Aggregate always has two sequences to join.
        /// </summary>
        protected override IEnumerable<ISetComponent> DefaultReturnValue => Enumerable.Empty<ISetComponent>();

        /// <summary>
        /// Results keep the order of the visits, with the first child's results before the
        /// second's.
        /// </summary>
        protected override IEnumerable<ISetComponent> Aggregate(IEnumerable<ISetComponent> one, IEnumerable<ISetComponent> two)
            => one.Concat(two);
    }
}
