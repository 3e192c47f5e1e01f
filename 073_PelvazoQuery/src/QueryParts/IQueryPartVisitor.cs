/*
 * Visitor over the concrete query part kinds; IQueryPart.Accept<T> takes one and returns its T.
 * Because T is declared out, an IQueryPartVisitor<string> can be passed where an
 * IQueryPartVisitor<object> is expected. Adding a method here obliges every implementing visitor
 * to add it too.
 */
namespace Pelvazo.Query.QueryParts
{
    public interface IQueryPartVisitor<out T>
    {
        T QueryPartWrapper(QueryPartWrapper queryPartWrapper);
        T MdxParameter(MdxParameter parameter);
        T Axis(Axis axis);
        T SetList(SetList sets);
        T SetComponentContainerSet(SetComponentContainerSet setComponentContainerSet);
        T FormulaMember(FormulaMember formulaMember);

        T Level(Level level);
        T MemberSet(MemberSet memberSet);
        T RawSetFilter(RawSetFilter rawSetFilter);
        T ReferenceSet(ReferenceSet referenceSet);
        /// <summary>
        /// Method and parameter type names differ here: PelvazoNamedSet takes
        /// PelvazoNamedSetInstance and is separate from NamedSet below.
        /// </summary>
        T PelvazoNamedSet(PelvazoNamedSetInstance pelvazoNamedSetInstance);

        T Dimension(Dimension dimension);
        T Hierarchy(Hierarchy hierarchy);
        T MemberProperty(MemberProperty property);
        T Measure(Measure measure);
        T MeasureGroup(MeasureGroup measureGroup);
        T Member(Member member);
        T NamedSet(NamedSet set);
        T Tuple(Tuple tuple);
        T PelvazoCalculatedMember(PelvazoCalculatedMemberInstance pelvazoCalculatedMemberInstance);
        T Reference(ReferenceQueryPart queryPart);
        T ReferenceMember(ReferenceMember member);
        T ResourcePart(ResourcePart resourcePart);
        /// <summary>
        /// Template takes the general TypedTemplateInstance, beside the set, member and numeric
        /// template methods.
        /// </summary>
        T Template(TypedTemplateInstance typedTemplateInstance);
        T SetTemplate(SetTemplateInstance setTemplateInstance);
        T MemberTemplate(MemberTemplateInstance memberTemplateInstance);
        T NumericTemplate(NumericTemplateInstance numericTemplateInstance);
        T SummaryReferenceMember(SummaryReferenceMember member);
    }
}
