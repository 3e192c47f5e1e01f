namespace GarmeFen.Resources.Query.Drillthrough
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Pelvazo.Collections;
    using Pelvazo.Query;
    using Pelvazo.Query.CubeModel;
    using Pelvazo.Query.QueryParts;

    /// <summary>
    /// Detects every function that needs time context and provides time context for them to snapshot and standalone evaluate.
    /// </summary>
    internal class TimeContextSnapshotterAndContextRemover
    {
        private readonly ICubeDefinition _cubeDefinition;
        private readonly bool _allowMissingContext;

        /// <summary>
        /// Initializes a new instance of the <see cref="TimeContextSnapshotterAndContextRemover"/> class.
        /// </summary>
        /// <param name="cubeDefinition">The cube definition.</param>
        /// <param name="allowMissingContext">Whether to continue when context cannot be found.</param>
        public TimeContextSnapshotterAndContextRemover(ICubeDefinition cubeDefinition, bool allowMissingContext = false)
        {
            this._cubeDefinition = cubeDefinition;
            this._allowMissingContext = allowMissingContext;
        }

        /// <summary>
        /// Snapshots all functions that need time context, and it's context member, so that they become standalone queryable. Also removes all unnecessary time context
        /// that were required to evaluate a filter, but that are not part of the end result.
        /// </summary>
        /// <param name="filters">The filters.</param>
        /// <param name="formulaContainersInWhichToSnapshot">Formula containers (calculations and filters) in which to perform the snapshotting.</param>
        /// <returns>A resulting set of filters, with their time context removed and functions requiring those time context snapshot.</returns>
        public List<SetList> SnapshotAndRemove(IEnumerable<SetList> filters, IEnumerable<Guid> formulaContainersInWhichToSnapshot)
        {
            // Materialised once so the unmodified filters stay available for resolving context
            // while the clones are changed.
            var originalFilters = filters.ToArray();

            var resultingFilters = originalFilters.Select(f => f.Clone()).ToList();

            // Only parts whose Guid is in the given containers are visited for snapshotting;
            // removal still applies to the whole cloned filter list.
            var queryPartsInWhichToSnapshot = resultingFilters.RecurseOnQueryParts(qp => formulaContainersInWhichToSnapshot.Contains(qp.Guid));

            var snapshotter = new TimeContextSnapshotter(
                originalFilters,
                resultingFilters,
                new AxisAndFilterTimeContextHelper(this._cubeDefinition),
                this._allowMissingContext);
            // The switch selects the visitor, which follows drill-through overrides instead of a
            // template's own children, over the legacy walk of every node.
            var queryPartsToRemove = ResourceSwitch.DoNotSnapshotTimeContextOutsideOfSpecifiedDrillThroughOverride.Enabled
                                         ? snapshotter.Visit(queryPartsInWhichToSnapshot).ToList()
                                         : snapshotter.LegacySnapshot(queryPartsInWhichToSnapshot);

            // Removal must follow snapshotting, because context members are resolved from filters
            // that still contain them.
            TimeContextRemover.RemoveContext(resultingFilters, queryPartsToRemove);
            return resultingFilters;
        }

        /// <summary>
        /// Context is resolved from a separate filter list, while every cloned filter is both
        /// searched for functions and cleaned.
        /// </summary>
        public List<SetList> SnapshotAndRemove(IReadOnlyList<SetList> filters, IReadOnlyList<SetList> filtersWithContext)
        {
            var resultingFilters = filters.Select(f => f.Clone()).ToList();

            var snapshotter = new TimeContextSnapshotter(
                filtersWithContext,
                resultingFilters,
                new AxisAndFilterTimeContextHelper(this._cubeDefinition),
                this._allowMissingContext);
            var queryPartsToBeRemoved = ResourceSwitch.DoNotSnapshotTimeContextOutsideOfSpecifiedDrillThroughOverride.Enabled
                                            ? snapshotter.Visit(resultingFilters).ToList()
                                            : snapshotter.LegacySnapshot(resultingFilters);
            TimeContextRemover.RemoveContext(resultingFilters, queryPartsToBeRemoved);
            return resultingFilters;
        }

        private class TimeContextSnapshotter : TraversingQueryVisitor<IEnumerable<Guid>>
        {
            private readonly IReadOnlyCollection<SetList> _originalFilters;
            private readonly IReadOnlyList<SetList> _resultFilters;
            private readonly AxisAndFilterTimeContextHelper _axisTimeContextHelper;
            private readonly bool _allowMissingContext;

            /// <summary>
            /// Initializes a new instance of the <see cref="TimeContextSnapshotter"/> class.
            /// </summary>
            /// <param name="originalFilters">The original filters. Used for resolving time context.</param>
            /// <param name="resultFilters">The result filters in which functions requiring time context will be injected. </param>
            /// <param name="axisTimeContextHelper">The axis time context helper.</param>
            /// <param name="allowMissingContext">Whether to continue when context cannot be found.</param>
            public TimeContextSnapshotter(IReadOnlyCollection<SetList> originalFilters, IReadOnlyList<SetList> resultFilters, AxisAndFilterTimeContextHelper axisTimeContextHelper, bool allowMissingContext)
            {
                this._originalFilters = originalFilters;
                this._resultFilters = resultFilters;
                this._axisTimeContextHelper = axisTimeContextHelper;
                this._allowMissingContext = allowMissingContext;
            }

            public List<Guid> LegacySnapshot(IEnumerable<IQueryPart> queryPartsInWhichToSnapshot)
            {
                var queryPartsToBeRemoved = new List<Guid>();
                queryPartsInWhichToSnapshot.RecurseOnQueryParts(null, null, null,
                    postTraverseProcess: (qp, _) =>
                        {
                            queryPartsToBeRemoved.AddRange(this.SnapshotTimeContextForFunctionAndMarkForRemoval(qp));
                            return false;
                        }, null);
                return queryPartsToBeRemoved;
            }

            public override IEnumerable<Guid> Template(TypedTemplateInstance typedTemplateInstance)
            {
                // A template with a drill-through override is traversed only through its override
                // set; its own fields and its own time context are not snapshotted.
                if (typedTemplateInstance.HasDrillThroughOverride)
                {
                    return base.Visit((SetList)typedTemplateInstance.GetInstanceValue(typedTemplateInstance.DrillThroughOverrideField));
                }

                // Child results and this function's own removals are merged with a union, so a
                // context member shared by several functions is listed once.
                return this.Aggregate(base.Template(typedTemplateInstance).ToArray(), this.SnapshotTimeContextForFunctionAndMarkForRemoval(typedTemplateInstance));
            }

            private Guid[] SnapshotTimeContextForFunctionAndMarkForRemoval(IQueryPart queryPart)
            {
                if (!queryPart.RequiresTimeContext())
                {
                    return Array.Empty<Guid>();
                }

                var timeContextRequiringFunction = (TypedTemplateInstance)queryPart;
                var currentContextValue = GetTimeContextFieldValue(timeContextRequiringFunction);

                // Returns no members when no time context exists; that case and an ambiguous one
                // either throw or, with missing context allowed, snapshot nothing and remove
                // nothing.
                var timeContextProvidingMembers = this._axisTimeContextHelper.GetTimeContextProvidingMembers(currentContextValue as Hierarchy, this._originalFilters);

                if (timeContextProvidingMembers.None())
                {
                    if (!this._allowMissingContext)
                    {
                        throw new FilterByCalculationException(CalculationFilterErrorCode.UnableToDetermineContext, "Unexpected Error. Unable to determine context for a function.", timeContextRequiringFunction.Guid);
                    }

                    return Array.Empty<Guid>();
                }

                if (timeContextProvidingMembers.CountGreaterThan(1))
                {
                    if (!this._allowMissingContext)
                    {
                        throw new FilterByCalculationException(CalculationFilterErrorCode.MultipleContextMembersFound, "Multiple context members for function.", timeContextRequiringFunction.Guid);
                    }

                    return Array.Empty<Guid>();
                }

                // MEMBERREFERENCE in TIME_CONTEXT slot is to be treated the same as a MEMBER
                if (currentContextValue is not (Pelvazo.Query.QueryParts.Member or MemberTemplateInstance))
                {
                    // Snapshot the context member into the function and remove the context member from the filter.
                    var timeContextProvidingMember = SetTimeContextFieldValueOrReplaceContextPeriodWithValue(
                        timeContextRequiringFunction,
                        timeContextProvidingMembers.Single(),
                        this._resultFilters,
                        this._originalFilters);

                    // The snapshotted clone, not the original member, is located in the result
                    // filters, so this must run after it has been placed there.
                    InjectLinkMemberTimeContextInAscendantFormulaContainer(this._resultFilters, timeContextProvidingMember);
                    return timeContextProvidingMembers.Select(m => ((IQueryPart)m).Guid).ToArray();
                }

                // Under the legacy behaviour the context member is removed even though the
                // function already carries its own member.
                if (!ResourceSwitch.DoNotSnapshotTimeContextOutsideOfSpecifiedDrillThroughOverride.Enabled)
                {
                    return timeContextProvidingMembers.Select(m => ((IQueryPart)m).Guid).ToArray();
                }

                // We'll snapshot all the context providing members.
                return Array.Empty<Guid>();
            }

            private static object GetTimeContextFieldValue(TypedTemplateInstance functionRequiringTimeContext)
            {
                // Only the first time-context field is read and replaced; any later ones are left
                // untouched.
                var timeContextField = functionRequiringTimeContext.GetContextTimeFields().First();
                return functionRequiringTimeContext.GetInstanceValue(timeContextField.Key);
            }

            private static IMember SetTimeContextFieldValueOrReplaceContextPeriodWithValue(
                TypedTemplateInstance resultFunctionRequiringTimeContext,
                IMember contextMember,
                IReadOnlyList<SetList> resultFilters,
                IReadOnlyCollection<SetList> originalFilters)
            {
                // A fresh Guid keeps the snapshot distinct from the original context member, whose
                // Guid is then marked for removal, so removing it does not remove the copy.
                var contextMemberCloneWithNewGuid = contextMember.Clone();
                ((IQueryPart)contextMemberCloneWithNewGuid).Guid = Guid.NewGuid();

                // Hierarchies should retain their context and any additional member property templates when
                // expanded into context members. It is the responsibility of the functions consuming the
                // context member to handle their additional templates. For the case of [_PSM_CONTEXT_PERIOD],
                // it doesn't make sense since it also instructs for some of the context to be actually set.
                contextMemberCloneWithNewGuid.TemplateInstances.RemoveAll(
                    t => QueryPart.IsSystemTemplate(t, SystemResources.TimeContextMember));

                // Reference parts inside the clone are collapsed against the original filters,
                // which still hold the referenced parts.
                QueryPartReferenceCollapser.CollapseAndCloneReferenceQueryParts(originalFilters, new IQueryPart[] { contextMemberCloneWithNewGuid });

                if (QueryPart.IsSystemTemplate(resultFunctionRequiringTimeContext, SystemResources.ContextPeriod))
                {
                    // Move template instances from context period to the context member so that context child date members are moved.
                    contextMemberCloneWithNewGuid.TemplateInstances.AddRange(resultFunctionRequiringTimeContext.TemplateInstances);
                    // A context period is replaced wherever its Guid appears in the result filters
                    // rather than being given a field value.
                    resultFilters.ForEach(f => ReplaceMember(f, resultFunctionRequiringTimeContext, contextMemberCloneWithNewGuid));
                }
                else
                {
                    var timeContextField = resultFunctionRequiringTimeContext.GetContextTimeFields().First();
                    resultFunctionRequiringTimeContext.SetInstanceValue(timeContextField.Key, contextMemberCloneWithNewGuid);
                }

                return contextMemberCloneWithNewGuid;
            }

            private static void ReplaceMember(IQueryPart resultContextQueryPart, IQueryPart queryPartToReplace, IQueryPart queryPartToReplaceWith)
            {
                QueryPartTraversal.RecurseOnQueryPart(
                    resultContextQueryPart,
                    postTraverseProcessNode: (qp, _) =>
                        {
                            // Cannot use = since a memberreference is also a set
                            if (qp is SetComponentContainerSet setComponentContainerSet && setComponentContainerSet.Member.Value.Guid == queryPartToReplace.Guid)
                            {
                                setComponentContainerSet.Member.Value = (ISetComponent)queryPartToReplaceWith;
                            }

                            if (qp is IFormulaContainer formulaContainer)
                            {
                                formulaContainer.Formula.Components.Replace(iqp => iqp.Guid == queryPartToReplace.Guid ? queryPartToReplaceWith : iqp);
                            }

                            if (qp is TypedTemplateInstance template)
                            {
                                foreach (var field in template.Fields.Keys)
                                {
                                    if ((template.GetInstanceValue(field) as IQueryPart)?.Guid == queryPartToReplace.Guid)
                                    {
                                        template.SetInstanceValue(field, queryPartToReplaceWith);
                                    }
                                }
                            }

                            return false;
                        });
            }

            /// <summary>
            /// This method adds the context member to the formula member found beneath a m.<see cref="SystemResources.LinkMember"/> template instance,
            /// when that formula sits inside of f.<see cref="SystemResources.CustomFormula"/> or a calculated member and has no operators.
            /// </summary>
            /// <param name="resultFilters">The result filters. Where we will find a formula that requires link member.</param>
            /// <param name="contextMemberCloneWithNewGuid">The context member to inject as link member.</param>
            private static void InjectLinkMemberTimeContextInAscendantFormulaContainer(IReadOnlyList<SetList> resultFilters, IMember contextMemberCloneWithNewGuid)
            {
                // The ancestry gathered across all filters is assumed ordered from the nearest to
                // the outermost ancestor, so "After" walks outward.
                var ancestorThatRequiresTemplateInstances = resultFilters.Select(
                    f => QueryPartTraversal.GetAncestry(f, contextMemberCloneWithNewGuid)).SelectMany(qp => qp).ToArray();

                var formulaComponentThatRequiresLinkMember = ancestorThatRequiresTemplateInstances.FirstOrDefault(qp => qp.IsSystemTemplate(SystemResources.LinkMember));

                // The formula member is taken as the ancestor right after the link-member
                // template; if none exists it is null.
                var formulaToInjectLinkMemberInto = ancestorThatRequiresTemplateInstances.After(formulaComponentThatRequiresLinkMember).FirstOrDefault() as FormulaMember;

                var formulaContainer = ancestorThatRequiresTemplateInstances.After(formulaToInjectLinkMemberInto).FirstOrDefault();
                // Injection applies only when the next ancestor is a custom formula or a
                // calculated member.
                if (!formulaContainer.IsSystemTemplate(SystemResources.CustomFormula) && formulaContainer is not PelvazoCalculatedMemberInstance)
                {
                    return;
                }

                // Only a formula without operators receives the member, since with operators the
                // appended component would form a separate operator group.
                if (formulaToInjectLinkMemberInto is not null && formulaToInjectLinkMemberInto.Formula.Components.OfType<OperatorTemplateInstance>().None())
                {
                    formulaToInjectLinkMemberInto.Formula.Components.Add(contextMemberCloneWithNewGuid);
                }
            }

            /// <inheritdoc />
            protected override IEnumerable<Guid> DefaultReturnValue => Array.Empty<Guid>();

            /// <inheritdoc />
            protected override IEnumerable<Guid> Aggregate(IEnumerable<Guid> one, IEnumerable<Guid> two)
            {
                // Union removes duplicate Guids between child and parent results.
                return one.Union(two);
            }
        }
    }
}
