using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using Pelvazo.Query;
using Pelvazo.Query.Diagnosis;
using Pelvazo.Query.QueryParts;
using Pelvazo.Utilities;
using Tuple = Pelvazo.Query.QueryParts.Tuple;

namespace GarmeFen.Resources.Query.QueryDiagnosis
{
    /// <summary>
    /// Allows validations against a query definition.  Use this sparingly as querying is inherently slow and the definitions can be very large.
    /// </summary>
    public class QueryValidator : IQueryDiagnosisContainer
    {
        /// <param name="rootQueryParts">The query parts that will be validated.  This will likely be the <see cref="IMdxQuery.QueryParts">Query.QueryParts</see> from an MDX query, and that is how it will be used in <see cref="Diagnose(IMdxQuery)"/>.</param>
        /// <param name="validators">Allows specification of the series of validation criteria to test against when running diagnoses.</param>
        public QueryValidator(IEnumerable<IQueryPart> rootQueryParts, IEnumerable<QueryDiagnosisValidator> validators)
        {
            _rootQueryParts = rootQueryParts;
            _validators = validators;
            _diagnoses = new List<QueryPartDiagnosis>();
        }

        private IEnumerable<IQueryPart> _rootQueryParts;
        private IEnumerable<QueryDiagnosisValidator> _validators;
        private readonly List<QueryPartDiagnosis> _diagnoses;

        public IEnumerable<QueryPartDiagnosis> Diagnoses => _diagnoses;

        /// <summary>
        /// When set true and diagnosis is run, an exception will be thrown when the query diagnosis encounters any diagnoses.
        /// </summary>
        public bool ThrowOnDiagnosisFailure { get; set; }

        /// <summary>
        /// Allows you to indicate that <see cref="ReferenceMemberTemplate">template references</see> and <see cref="ReferenceSetTemplate">set reference templates</see> should not be visited and recursed on.  This is useful when validating a template itself before it is used.
        /// </summary>
        public bool DoNotRecurseOnReferenceTemplates { get; set; }

        /// <summary>
        /// Specify this if you would like to recurse into a single multi-part query part, identified by its Guid.  This is useful application of this is when you are validating an MDX query and want to see only the diagnoses for specific external queryParts.
        /// </summary>
        public Guid? RecurseOnExternalQueryPartContainerGuid { get; set; }

        public void Diagnose(IQueryPart queryPart) => Diagnose(queryPart.ToEnumerable());

        public void Diagnose(Formula formula) => Diagnose(formula.Components);

        /// <summary>
        /// Only the query's parts are walked. References are resolved against the root parts given
        /// to the constructor.
        /// </summary>
        public void Diagnose(IMdxQuery query) => Diagnose(query.QueryParts);

        public void Diagnose(IEnumerable<IQueryPart> queryParts)
        {
            // A new visitor is built on each call, so the cache and ancestry start empty and the
            // current flag values are applied. A part diagnosed in an earlier call is diagnosed
            // again and appended again.
            var visitor = new QueryValidationVisitor(_rootQueryParts.ToList(), _validators)
            {
                ThrowOnDiagnosisFailure = ThrowOnDiagnosisFailure,
                DoNotRecurseOnReferenceTemplates = DoNotRecurseOnReferenceTemplates,
                RecurseOnExternalQueryPartContainerGuid = RecurseOnExternalQueryPartContainerGuid
            };

            // Results are appended rather than replaced, so Diagnoses accumulates across calls.
            _diagnoses.AddRange(visitor.Visit(queryParts));
        }

        /// <summary>
        /// Follows references from the root parts and returns, for each visited part, the diagnoses
        /// of that part and everything below it.
        /// </summary>
        private class QueryValidationVisitor : ReferenceFollowingQueryVisitor<ISet<QueryPartDiagnosis>>
        {
            public QueryValidationVisitor(IReadOnlyCollection<IQueryPart> rootParts, IEnumerable<QueryDiagnosisValidator> validators) : base(rootParts)
            {
                _validators = validators;
                _ancestry = new Stack<IQueryPart>();
                // Caches each part's result, including null for parts that passed.
                _diagnoses = new Dictionary<IQueryPart, QueryPartDiagnosis>();
            }

            private IEnumerable<QueryDiagnosisValidator> _validators;
            private readonly Stack<IQueryPart> _ancestry;
            private readonly Dictionary<IQueryPart, QueryPartDiagnosis> _diagnoses;

            /// <summary>
            /// When set true and diagnosis is run, an exception will be thrown when the query diagnosis encounters any diagnoses.
            /// </summary>
            /// <remarks>Not using a constructor here because this might be used as an extension method where no constructors would be available</remarks>
            public bool ThrowOnDiagnosisFailure { get; set; }

            /// <summary>
            /// Allows you to indicate that <see cref="ReferenceMemberTemplate">template references</see> and <see cref="ReferenceSetTemplate">set reference templates</see> should not be visited and recursed on.  This is useful when validating a template itself before its use.
            /// </summary>
            /// <remarks>Not using a constructor here because this might be used as an extension method where no constructors would be available</remarks>
            public bool DoNotRecurseOnReferenceTemplates { get; set; }

            /// <summary>
            /// Specify this if you would like to recurse into a single multi-part query part, identified by its Guid.  This is useful application of this is when you are validating an MDX query and want to see only the diagnoses for specific external queryParts.
            /// </summary>
            public Guid? RecurseOnExternalQueryPartContainerGuid { get; set; }

            /// <summary>
            /// Validates one part and the parts under it in the order chosen by
            /// ResourceSwitch.TopDownQueryValidation. At most one diagnosis is produced for the
            /// part itself.
            /// </summary>
            private ISet<QueryPartDiagnosis> Validate(IQueryPart queryPart, Func<ISet<QueryPartDiagnosis>> visitChildren)
            {
                QueryPartDiagnosis diagnosis;
                ISet<QueryPartDiagnosis> childDiagnoses;

                // Bottom-up validates children before the part, so with ThrowOnDiagnosisFailure
                // the deepest faulty part throws first. Top-down checks the part first and skips
                // its children once it is faulty.
                if (!ResourceSwitch.TopDownQueryValidation.Enabled)
                {
                    (diagnosis, childDiagnoses) = ValidateBottomUp(queryPart, () =>
                    {
                        try
                        {
                            // The part is pushed only around the child visit, so validators of its
                            // children see it as an ancestor, but the part's own validation never
                            // sees itself on the stack.
                            _ancestry.Push(queryPart);
                            return visitChildren();
                        }
                        finally
                        {
                            // Popping in finally keeps the stack balanced when a child throws,
                            // including the exception raised for ThrowOnDiagnosisFailure.
                            _ancestry.Pop();
                        }
                    });
                }
                else
                {
                    (diagnosis, childDiagnoses) = ValidateTopDown(queryPart, () =>
                    {
                        try
                        {
                            _ancestry.Push(queryPart);
                            return visitChildren();
                        }
                        finally
                        {
                            _ancestry.Pop();
                        }
                    });
                }

                // In bottom-up order this runs only after every child has been visited and none
                // has thrown.
                if (ThrowOnDiagnosisFailure && diagnosis is not null) throw new QueryPartDiagnosisException(diagnosis);

                // Maybe() yields nothing for a null diagnosis. ToHashSet drops the repeats that
                // arise when a cached part is reached by several paths.
                return diagnosis.Maybe().Concat(childDiagnoses).ToHashSet();
            }

            /// <summary>
            /// Validate the query part itself first.  If diagnoses were found, return it immediately and do not delve into child queryParts.
            /// </summary>
            private (QueryPartDiagnosis? diagnosis, ISet<QueryPartDiagnosis> childDiagnoses) ValidateTopDown(IQueryPart queryPart, Func<ISet<QueryPartDiagnosis>> getChildDiagnoses)
            {
                var diagnosis = Validate(queryPart);
                // A faulty part hides its children: their faults are not reported until the part
                // itself passes.
                if (diagnosis is not null) return (diagnosis, new HashSet<QueryPartDiagnosis>());
                return (diagnosis, getChildDiagnoses());
            }

            /// <summary>
            /// This bottom up approach validates the child queryParts first and then the current query part.
            /// </summary>
            private (QueryPartDiagnosis? diagnosis, ISet<QueryPartDiagnosis> childDiagnoses) ValidateBottomUp(IQueryPart queryPart, Func<ISet<QueryPartDiagnosis>> getChildDiagnoses)
            {
                var childDiagnoses = getChildDiagnoses();
                return (Validate(queryPart), childDiagnoses);
            }

            private QueryPartDiagnosis? Validate(IQueryPart queryPart)
            {
                // Only the first non-null result from the validators, in their given order, is
                // kept for a part. The result is cached per part, so a part reached again through
                // another reference is not validated again, and validators only see the ancestry
                // from its first visit.
                return _diagnoses.GetOrCreateNew(queryPart, () => _validators.Select(v => v.Diagnose(queryPart, _ancestry)).NotNull().FirstOrDefault());
            }

            public override ISet<QueryPartDiagnosis> ReferenceSet(ReferenceSet referenceSet) => Validate(referenceSet, () => base.ReferenceSet(referenceSet));
            public override ISet<QueryPartDiagnosis> ReferenceMember(ReferenceMember member) => Validate(member, () => base.ReferenceMember(member));
            public override ISet<QueryPartDiagnosis> Reference(ReferenceQueryPart queryPart) => Validate(queryPart, () => base.Reference(queryPart));
            public override ISet<QueryPartDiagnosis> SetList(SetList sets) => Validate(sets, () => base.SetList(sets));
            public override ISet<QueryPartDiagnosis> SetComponentContainerSet(SetComponentContainerSet setComponentContainerSet) => Validate(setComponentContainerSet, () => base.SetComponentContainerSet(setComponentContainerSet));
            public override ISet<QueryPartDiagnosis> FormulaMember(FormulaMember formulaMember) => Validate(formulaMember, () => base.FormulaMember(formulaMember));
            public override ISet<QueryPartDiagnosis> Level(Level level) => Validate(level, () => base.Level(level));
            public override ISet<QueryPartDiagnosis> MemberSet(MemberSet memberSet) => Validate(memberSet, () => base.MemberSet(memberSet));
            public override ISet<QueryPartDiagnosis> RawSetFilter(RawSetFilter rawSetFilter) => Validate(rawSetFilter, () => base.RawSetFilter(rawSetFilter));
            public override ISet<QueryPartDiagnosis> Dimension(Dimension dimension) => Validate(dimension, () => base.Dimension(dimension));
            public override ISet<QueryPartDiagnosis> Hierarchy(Hierarchy hierarchy) => Validate(hierarchy, () => base.Hierarchy(hierarchy));
            public override ISet<QueryPartDiagnosis> MeasureGroup(MeasureGroup measureGroup) => Validate(measureGroup, () => base.MeasureGroup(measureGroup));
            public override ISet<QueryPartDiagnosis> Member(Member member) => Validate(member, () => base.Member(member));
            public override ISet<QueryPartDiagnosis> NamedSet(NamedSet set) => Validate(set, () => base.NamedSet(set));
            public override ISet<QueryPartDiagnosis> Template(TypedTemplateInstance typedTemplateInstance) => Validate(typedTemplateInstance, () => base.Template(typedTemplateInstance));
            public override ISet<QueryPartDiagnosis> SetTemplate(SetTemplateInstance setTemplateInstance) => Validate(setTemplateInstance, () => base.SetTemplate(setTemplateInstance));
            public override ISet<QueryPartDiagnosis> MemberTemplate(MemberTemplateInstance memberTemplateInstance) => Validate(memberTemplateInstance, () => base.MemberTemplate(memberTemplateInstance));
            public override ISet<QueryPartDiagnosis> MdxParameter(MdxParameter parameter) => Validate(parameter, () => base.MdxParameter(parameter));
            public override ISet<QueryPartDiagnosis> MemberProperty(MemberProperty property) => Validate(property, () => base.MemberProperty(property));
            public override ISet<QueryPartDiagnosis> Measure(Measure measure) => Validate(measure, () => base.Measure(measure));
            public override ISet<QueryPartDiagnosis> NumericTemplate(NumericTemplateInstance numericTemplateInstance) => Validate(numericTemplateInstance, () => base.NumericTemplate(numericTemplateInstance));
            public override ISet<QueryPartDiagnosis> Tuple(Tuple tuple) => Validate(tuple, () => base.Tuple(tuple));
            public override ISet<QueryPartDiagnosis> ResourcePart(ResourcePart resourcePart) => Validate(resourcePart, () => base.ResourcePart(resourcePart));
            public override ISet<QueryPartDiagnosis> SummaryReferenceMember(SummaryReferenceMember member) => Validate(member, () => base.SummaryReferenceMember(member));
            /// <summary>
            /// When set, the template augmentation is neither visited nor validated, and it
            /// contributes an empty set.
            /// </summary>
            protected override ISet<QueryPartDiagnosis> TemplateAugmentable(ITemplateAugmentable templateAugmentable) => DoNotRecurseOnReferenceTemplates ? DefaultReturnValue : base.TemplateAugmentable(templateAugmentable);
            public override ISet<QueryPartDiagnosis> PelvazoCalculatedMember(PelvazoCalculatedMemberInstance pelvazoCalculatedMemberInstance)
            {
                // The calculated member itself is always validated. Its contents are entered only
                // when its Guid equals RecurseOnExternalQueryPartContainerGuid.
                return Validate(pelvazoCalculatedMemberInstance, () => pelvazoCalculatedMemberInstance.Guid == RecurseOnExternalQueryPartContainerGuid
                    ? base.PelvazoCalculatedMember(pelvazoCalculatedMemberInstance)
                    : DefaultReturnValue);
            }
            public override ISet<QueryPartDiagnosis> PelvazoNamedSet(PelvazoNamedSetInstance pelvazoNamedSetInstance)
            {
                // Same rule as for calculated members: the named set is always validated, and its
                // contents only when its Guid matches.
                return Validate(pelvazoNamedSetInstance, () => pelvazoNamedSetInstance.Guid == RecurseOnExternalQueryPartContainerGuid
                    ? base.PelvazoNamedSet(pelvazoNamedSetInstance)
                    : DefaultReturnValue);
            }

            /// <summary>
            /// A new set is returned on every access, so results never share an instance.
            /// </summary>
            protected override ISet<QueryPartDiagnosis> DefaultReturnValue => new HashSet<QueryPartDiagnosis>();
            /// <summary>
            /// Builds a new set instead of changing either input, and removes duplicates between
            /// the two.
            /// </summary>
            protected override ISet<QueryPartDiagnosis> Aggregate(ISet<QueryPartDiagnosis> one, ISet<QueryPartDiagnosis> two) => one.Concat(two).ToHashSet();
        }
    }
}
