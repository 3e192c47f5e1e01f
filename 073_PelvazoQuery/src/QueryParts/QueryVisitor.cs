/*
 * Gives every method of the query-part visitor interface a default body, so a subclass overrides
 * only the part types it needs. Most methods return DefaultReturnValue directly. The three
 * reference kinds forward to Reference, and the three template instance kinds (set, member,
 * numeric) forward to Template. Overriding Reference or Template therefore covers a whole family
 * at once. Visit starts a visit by passing this visitor to a part's Accept method.
 */
namespace Pelvazo.Query.QueryParts
{
    /// <summary>
    /// Base class for visitors that implement the QueryPart default Visitor Pattern.
    /// </summary>
    /// <typeparam name="T">The return type of the Accept method.</typeparam>
    /// <remarks>
    /// This class implements <see cref="IQueryPartVisitor{T}"/>, where the generic argument (T) is the return type of all of the Visit methods.
    /// </remarks>
    public abstract class QueryVisitor<T> : IQueryPartVisitor<T>
    {
        /// <summary>
        /// The result of any visit method a subclass leaves alone, returned directly or through
        /// Reference or Template. It is read on each call, so a subclass may compute it rather than
        /// return a fixed value.
        /// </summary>
        protected abstract T DefaultReturnValue { get; }

        public virtual T QueryPartWrapper(QueryPartWrapper queryPartWrapper)
        {
            return DefaultReturnValue;
        }

        public virtual T MdxParameter(MdxParameter parameter)
        {
            return DefaultReturnValue;
        }

        public virtual T Axis(Axis axis)
        {
            return DefaultReturnValue;
        }

        public virtual T SetList(SetList sets)
        {
            return DefaultReturnValue;
        }

        public virtual T SetComponentContainerSet(SetComponentContainerSet setComponentContainerSet)
        {
            return DefaultReturnValue;
        }

        public virtual T FormulaMember(FormulaMember formulaMember)
        {
            return DefaultReturnValue;
        }

        public virtual T Level(Level level)
        {
            return DefaultReturnValue;
        }

        public virtual T MemberSet(MemberSet memberSet)
        {
            return DefaultReturnValue;
        }

        public virtual T RawSetFilter(RawSetFilter rawSetFilter)
        {
            return DefaultReturnValue;
        }

        /// <summary>
        /// Forwards to Reference, so a subclass that overrides only Reference also handles
        /// reference sets. Override this method to treat reference sets apart from other
        /// references.
        /// </summary>
        public virtual T ReferenceSet(ReferenceSet referenceSet)
        {
            return Reference(referenceSet);
        }

        /// <summary>
        /// Forwards to Template, so set templates get the same handling as member and numeric
        /// templates unless this method is overridden.
        /// </summary>
        public virtual T SetTemplate(SetTemplateInstance setTemplateInstance)
        {
            return Template(setTemplateInstance);
        }

        public virtual T PelvazoNamedSet(PelvazoNamedSetInstance pelvazoNamedSetInstance)
        {
            return DefaultReturnValue;
        }

        public virtual T Dimension(Dimension dimension)
        {
            return DefaultReturnValue;
        }

        public virtual T Hierarchy(Hierarchy hierarchy)
        {
            return DefaultReturnValue;
        }

        public virtual T MemberProperty(MemberProperty property)
        {
            return DefaultReturnValue;
        }

        public virtual T Measure(Measure measure)
        {
            return DefaultReturnValue;
        }

        public virtual T MeasureGroup(MeasureGroup measureGroup)
        {
            return DefaultReturnValue;
        }

        public virtual T Member(Member member)
        {
            return DefaultReturnValue;
        }

        public virtual T MemberTemplate(MemberTemplateInstance memberTemplateInstance)
        {
            return Template(memberTemplateInstance);
        }

        public virtual T NumericTemplate(NumericTemplateInstance numericTemplateInstance)
        {
            return Template(numericTemplateInstance);
        }

        public virtual T NamedSet(NamedSet set)
        {
            return DefaultReturnValue;
        }

        public virtual T Tuple(Tuple tuple)
        {
            return DefaultReturnValue;
        }

        public virtual T PelvazoCalculatedMember(PelvazoCalculatedMemberInstance pelvazoCalculatedMemberInstance)
        {
            return DefaultReturnValue;
        }

        /// <summary>
        /// Shared fallback for ReferenceSet, ReferenceMember and SummaryReferenceMember. Overriding
        /// it changes all three, except any that are overridden themselves.
        /// </summary>
        public virtual T Reference(ReferenceQueryPart queryPart)
        {
            return DefaultReturnValue;
        }

        public virtual T ReferenceMember(ReferenceMember member)
        {
            return Reference(member);
        }

        public virtual T ResourcePart(ResourcePart resourcePart)
        {
            return DefaultReturnValue;
        }

        /// <summary>
        /// Shared fallback for the set, member and numeric template visits. The named-set and
        /// calculated-member instance visits do not route here and return DefaultReturnValue
        /// directly.
        /// </summary>
        public virtual T Template(TypedTemplateInstance typedTemplateInstance)
        {
            return DefaultReturnValue;
        }

        public virtual T SummaryReferenceMember(SummaryReferenceMember member)
        {
            return Reference(member);
        }

        /// <summary>
        /// Calls the Accept method with this visitor as an argument.
        /// </summary>
        /// <param name="queryPart">The object that will receive the visitor.</param>
        /// <returns>The result of the visit.</returns>
        protected T Visit(IQueryPart queryPart)
        {
            // Being protected, it lets a subclass descend into child parts from its own visit
            // methods. The part's Accept decides which visit method runs, and a null part throws
            // NullReferenceException.
            return queryPart.Accept(this);
        }
    }
}
