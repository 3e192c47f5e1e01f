/*
 * Walks a query-part tree and folds every visited node's result into one value of T using the
 * subclass's Aggregate. Most overrides combine the results of a node's attached template
 * instances, reached through TemplateAugmentable, with those of its child parts. Leaf kinds such
 * as Level, Member, Dimension and the reference parts contribute only their template instances.
 * Sequences fold from DefaultReturnValue, so a node with nothing to visit yields that value.
 */
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using Pelvazo.Collections.Trees;

namespace Pelvazo.Query.QueryParts
{
    public abstract class TraversingQueryVisitor<T> : QueryVisitor<T>
    {
        protected abstract T Aggregate(T one, T two);

        public override T Axis(Axis axis) => Aggregate(TemplateAugmentable(axis), base.Visit(axis.Sets));

        public override T SetList(SetList sets) => Visit(sets.Sets);

        public override T SetComponentContainerSet(SetComponentContainerSet setComponentContainerSet) => Aggregate(
            TemplateAugmentable(setComponentContainerSet),
            Visit((setComponentContainerSet.Member?.Value).Maybe()));

        public override T FormulaMember(FormulaMember formulaMember) => Visit(formulaMember.Formula.Components);

        public override T Level(Level level) => TemplateAugmentable(level);

        public override T MemberSet(MemberSet memberSet) => Aggregate(TemplateAugmentable(memberSet), Visit(memberSet.Members));

        public override T RawSetFilter(RawSetFilter rawSetFilter) => TemplateAugmentable(rawSetFilter);

        public override T ReferenceSet(ReferenceSet referenceSet) => TemplateAugmentable(referenceSet);

        public override T PelvazoNamedSet(PelvazoNamedSetInstance pelvazoNamedSetInstance) => Aggregate(
            TemplateAugmentable(pelvazoNamedSetInstance),
            Visit((pelvazoNamedSetInstance.NamedSetResource.ResourceForRead?.SetList).Maybe()));

        public override T Dimension(Dimension dimension) => TemplateAugmentable(dimension);

        public override T Hierarchy(Hierarchy hierarchy) => TemplateAugmentable(hierarchy);

        public override T MeasureGroup(MeasureGroup measureGroup) => TemplateAugmentable(measureGroup);

        public override T Member(Member member) => TemplateAugmentable(member);

        public override T NamedSet(NamedSet set) => TemplateAugmentable(set);

        /// <summary>
        /// Visits only the formula components of the readable calculated-member resource; the
        /// instance's own template instances are not visited here.
        /// </summary>
        public override T PelvazoCalculatedMember(PelvazoCalculatedMemberInstance pelvazoCalculatedMemberInstance) =>
            Visit((pelvazoCalculatedMemberInstance.CalculatedMemberResource.ResourceForRead?.Formula.Components).EmptyIfNull());

        public override T ReferenceMember(ReferenceMember member) => TemplateAugmentable(member);

        /// <summary>
        /// Only instance values that are IQueryPart are visited. Strings, numbers, flag text and
        /// null values stored by SystemTemplate are skipped, because OfType drops non-matching and
        /// null items.
        /// </summary>
        public override T Template(TypedTemplateInstance typedTemplateInstance) =>
            Visit(typedTemplateInstance.TemplateInstance.InstanceValues.Values.OfType<IQueryPart>());

        public override T SetTemplate(SetTemplateInstance setTemplateInstance) => Aggregate(
            TemplateAugmentable(setTemplateInstance),
            Template(setTemplateInstance));

        public override T MemberTemplate(MemberTemplateInstance memberTemplateInstance) => Aggregate(
            TemplateAugmentable(memberTemplateInstance),
            Template(memberTemplateInstance));

        protected virtual T TemplateAugmentable(ITemplateAugmentable templateAugmentable) => Visit(templateAugmentable.TemplateInstances);

        /// <summary>
        /// ToArray snapshots the sequence before any visit runs. The fold starts at
        /// DefaultReturnValue, so parts a, b, c give Aggregate(Aggregate(Aggregate(Default, a), b),
        /// c) over their results, and an empty sequence returns Default.
        /// </summary>
        public T Visit(IEnumerable<IQueryPart> queryParts) => queryParts.ToArray().Select(Visit).Aggregate(DefaultReturnValue, Aggregate);
    }
}
