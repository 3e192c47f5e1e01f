/*
 * Works out, for each time hierarchy, which member of a group of filters acts as the current time
 * context. Filters are scanned in order, and the first one to supply a member for a hierarchy
 * wins. Within a filter, candidate query parts are gathered by two traversals, grouped by
 * hierarchy and narrowed to one member. Each chosen member is either used as it is or replaced by
 * its statically evaluated form, depending on the inlineMembers flag and two resource switches.
 */
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using Pelvazo.CubeModel;
using Pelvazo.Query;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.QueryParts;
using Pelvazo.Utilities;
using Tuple = Pelvazo.Query.QueryParts.Tuple;

namespace GarmeFen.Resources.Query
{
    public static class TimeContextHelper
    {
        public static Dictionary<string, IMember> GetTimeHierarchyContexts(IEnumerable<SetList> filters, ICubeDefinition cubeDef, bool inlineMembers = false)
        {
            var timeHierarchyCurrentMembers = new Dictionary<string, IMember>();
            
            foreach (var filter in filters)
            {
                // Groups whose hierarchy is already in the dictionary are skipped. Otherwise a
                // current-time member is preferred, and failing that the non-ContextPeriod part
                // chosen by SingleOrDefaultIfMore is used; a null choice adds nothing.
                timeHierarchyCurrentMembers.AddRange(from hierarchyGroup in PotentialTimeContextMembers(cubeDef, filter).GroupByDimensionality()
                                                     where !timeHierarchyCurrentMembers.ContainsKey(hierarchyGroup.Key.Single())
                                                     let qp = hierarchyGroup.FirstOrDefault(qp => qp.IsCurrentTimeMember()) ??
                                                     hierarchyGroup.Where(qp => !(qp.IsSystemTemplate(SystemResources.ContextPeriod))).SingleOrDefaultIfMore()
                                                     where qp != null
                                                     select new KeyValuePair<string, IMember>(qp.Dimensionality.Single(), CanInlineMember(qp, inlineMembers)   ? (IMember)qp : StaticallyEvaluated((IMember)qp)));
            }

            return timeHierarchyCurrentMembers;
        }

        private static bool CanInlineMember(IQueryPart queryPart, bool inlineMembers)
        {
            // With inlineMembers true, or the slice optimization switch off, members are inlined.
            // With that switch on, only a member template instance whose template resource is a
            // static member is inlined, and only when InlineCurrentPeriodUniqueName is also on.
            if (!inlineMembers && ResourceSwitch.MemberFunctionSliceOptimization.Enabled)
            {
                if (ResourceSwitch.InlineCurrentPeriodUniqueName.Enabled)
                {
                    return queryPart is MemberTemplateInstance { TemplateResource: { } templateResource } &&
                           templateResource.StaticMember;
                    
                }
                return false;
            }
            return true;
        }

        private static IEnumerable<IQueryPart> PotentialTimeContextMembers(ICubeDefinition cubeDef, SetList filter)
        {
            bool ignoredStrictlyScoped;
            var timeContextMembers = QueryPartTraversal.RecurseOnQuery(filter, queryPart => IsValidTimeContext(cubeDef, queryPart),
                                                 null, null, null,
                                                 qp => !ShouldRecurseIntoForTimeContext(qp),
                                                 out ignoredStrictlyScoped, 0);

            // Current-time members are searched without the recursion limit, so they are found at
            // any depth; Union merges both results without duplicates.
            var currentTimeMembers = QueryPartTraversal.RecurseOnQuery(filter, queryPart => queryPart.IsCurrentTimeMember() && IsValidTimeContext(cubeDef, queryPart),
                                                 null, null, null, null,
                                                 out ignoredStrictlyScoped, 0);

            return timeContextMembers.Union(currentTimeMembers);
        }

        /// <summary>
        /// For example, a set that holds template instances and is neither a SetList nor a Tuple
        /// fails this test, while a Tuple that is not a template passes.
        /// </summary>
        private static bool ShouldRecurseIntoForTimeContext(IQueryPart queryPart) =>
            (NotATemplate(queryPart) || IsASetContainerTemplate(queryPart)) &&
            (queryPart is SetList || IsSetWithNoReferenceTemplates(queryPart) || queryPart is Tuple);

        private static bool NotATemplate(IQueryPart queryPart) =>
            !(queryPart is TypedTemplateInstance);

        private static bool IsASetContainerTemplate(IQueryPart queryPart) =>
                queryPart.IsSystemTemplate(SystemResources.CustomSet) ||
                queryPart.IsSystemTemplate(SystemResources.Slicer) ||
                queryPart.IsSystemTemplate(SystemResources.SubCubeFilter) ||
                queryPart.IsSystemTemplate(SystemResources.FormulaConversion);

        private static bool IsSetWithNoReferenceTemplates(IQueryPart queryPart) =>
            queryPart.IfIs<ISet>(set => set.TemplateInstances.None());

        private static bool IsValidTimeContext(ICubeDefinition cubeDef, IQueryPart queryPart) =>
            (queryPart is IMember) &&
            !queryPart.IfIs<Hierarchy>(h => h.TemplateInstances.None()) &&
            cubeDef.IsTimeHierarchy(queryPart.Dimensionality);

        private static IMember StaticallyEvaluated(IMember member)
        {
            // Schema parts are returned unchanged; any other member is wrapped in a static set
            // inside a new SetList, and its first unconditional member is used.
            return member is ISchemaPart ? member : new SetList(member.Clone().ToSet().StaticSet()).FirstUnconditional();
        }
    }
}
