using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Resources;

namespace Pelvazo.Query.QueryParts
{
    /// <summary>
    /// Walks query parts depth first, parent before children. A part's children are what
    /// <see cref="TraversingQueryVisitor{T}"/> walks: applied templates, the sets of an axis or set
    /// list, members of member sets and tuples, formula components, template field values, and the
    /// set list or formula of a referenced named set or calculated member resource.
    /// For each part: the find predicate is asked (matches are returned in walk order), the pre
    /// process runs, then the recurse predicate decides: true means the part's children are not
    /// walked. Otherwise the list process gets the part (and its formula, if it has one) and the
    /// children are walked; the post process gets the part and whether any child's post process
    /// returned true.
    /// </summary>
    public static class QueryPartTraversal
    {
        public static List<IQueryPart> RecurseOnQuery(this IQueryPart queryPart, Predicate<IQueryPart> findPredicate, ProcessList traverseProcessQueryPart,
            PreTraverseProcessNode preTraverseProcess, PostTraverseProcessNode postTraverseProcess, Predicate<IQueryPart> recursePredicate, out bool recursed, int depth = 0)
        {
            var found = new List<IQueryPart>();
            recursed = queryPart != null && Walk(queryPart, findPredicate, traverseProcessQueryPart, preTraverseProcess, postTraverseProcess, recursePredicate, found, out _);
            return found;
        }

        public static List<IQueryPart> RecurseOnQuery(this IQueryPart queryPart, Predicate<IQueryPart> findPredicate, Predicate<IQueryPart> recursePredicate, out bool recursed) =>
            RecurseOnQuery(queryPart, findPredicate, null, null, null, recursePredicate, out recursed);

        /// <summary>
        /// Walks the formula's components.
        /// </summary>
        public static List<IQueryPart> RecurseOnQuery(this Formula formula, Predicate<IQueryPart> findPredicate, ProcessList traverseProcessQueryPart,
            PreTraverseProcessNode preTraverseProcess, PostTraverseProcessNode postTraverseProcess, Predicate<IQueryPart> recursePredicate, out bool recursed, int depth = 0)
        {
            traverseProcessQueryPart?.Invoke(formula);
            return RecurseOnQuery(formula.Components, findPredicate, traverseProcessQueryPart, preTraverseProcess, postTraverseProcess, recursePredicate, out recursed, depth);
        }

        public static List<IQueryPart> RecurseOnQuery(this IEnumerable<IQueryPart> queryParts, Predicate<IQueryPart> findPredicate, ProcessList traverseProcessQueryPart,
            PreTraverseProcessNode preTraverseProcess, PostTraverseProcessNode postTraverseProcess, Predicate<IQueryPart> recursePredicate, out bool recursed, int depth = 0)
        {
            var found = new List<IQueryPart>();
            recursed = false;
            foreach (var queryPart in queryParts.Where(qp => qp != null).ToArray())
            {
                recursed |= Walk(queryPart, findPredicate, traverseProcessQueryPart, preTraverseProcess, postTraverseProcess, recursePredicate, found, out _);
            }
            return found;
        }

        public static List<IQueryPart> RecurseOnQueryParts(this IEnumerable<IQueryPart> queryParts, Predicate<IQueryPart> findPredicate, ProcessList traverseProcessQueryPart,
            PreTraverseProcessNode preTraverseProcess, PostTraverseProcessNode postTraverseProcess, Predicate<IQueryPart> recursePredicate) =>
            RecurseOnQuery(queryParts, findPredicate, traverseProcessQueryPart, preTraverseProcess, postTraverseProcess, recursePredicate, out _);

        public static List<IQueryPart> RecurseOnQueryParts(this IEnumerable<IQueryPart> queryParts, Predicate<IQueryPart> findPredicate, Predicate<IQueryPart> recursePredicate = null) =>
            RecurseOnQueryParts(queryParts, findPredicate, null, null, null, recursePredicate);

        /// <summary>
        /// The resources the parts refer to (templates, named sets, calculated members and other
        /// external resources), without walking into the referenced resources themselves.
        /// </summary>
        public static IEnumerable<IResourceReference> GetResourceReferences(this IEnumerable<IQueryPart> queryParts) =>
            queryParts.RecurseOnQueryParts(_ => true, DoNotRecurseOnNamedSetOrCalcMember)
                .SelectMany(ResourceReferencesOf)
                .Where(r => r != null)
                .ToArray();

        /// <summary>
        /// RecurseOnQuery with every step optional and no recursed flag (the form 030's
        /// drill-through code calls, by position or by name).
        /// </summary>
        public static List<IQueryPart> RecurseOnQueryPart(this IQueryPart queryPart, Predicate<IQueryPart> predicate = null,
            ProcessList processList = null, PreTraverseProcessNode preTraverseProcessNode = null,
            PostTraverseProcessNode postTraverseProcessNode = null, Predicate<IQueryPart> doNotRecurseOnPredicate = null) =>
            RecurseOnQuery(queryPart, predicate, processList, preTraverseProcessNode, postTraverseProcessNode, doNotRecurseOnPredicate, out _);

        /// <summary>RecurseOnQuery without the recursed flag (the five-step form 030's query helpers call).</summary>
        public static List<IQueryPart> RecurseOnQuery(this IQueryPart queryPart, Predicate<IQueryPart> findPredicate, ProcessList processList,
            PreTraverseProcessNode preTraverseProcessNode, PostTraverseProcessNode postTraverseProcessNode, Predicate<IQueryPart> doNotRecurseOnPredicate) =>
            RecurseOnQuery(queryPart, findPredicate, processList, preTraverseProcessNode, postTraverseProcessNode, doNotRecurseOnPredicate, out _);

        /// <summary>True for a reference template (a template instance applied to the part that holds it), which a walk may leave unentered.</summary>
        public static bool DoNotRecurseOnReferenceTemplates(this IQueryPart queryPart) =>
            queryPart is TypedTemplateInstance typedTemplateInstance && typedTemplateInstance.TemplateInstance?.IsReferenceTemplate == true;

        /// <summary>The parts of a query the predicate matches, in walk order (the one-argument form 030's generators call).</summary>
        public static List<IQueryPart> RecurseOnQuery(this IMdxQuery query, Predicate<IQueryPart> findPredicate) =>
            query.RecurseOnQuery(findPredicate, null, null, null, null);

        /// <summary>
        /// Collects the resource references of each part a walk visits (as a pre-traverse
        /// process; MdxQuery.GetResourceReferences walks its query with it).
        /// </summary>
        public class GetResourceReferencesContainer
        {
            private readonly List<IResourceReference> _references = new List<IResourceReference>();

            public IReadOnlyList<IResourceReference> References => _references;

            public void PreTraverseProcessNode(IQueryPart queryPart) =>
                _references.AddRange(ResourceReferencesOf(queryPart).Where(r => r != null));
        }

        /// <summary>
        /// The parts enclosing the part with the given id, nearest first; empty when no part has it.
        /// </summary>
        public static IEnumerable<IQueryPart> GetAncestry(this IMdxQuery query, Guid queryPartId) => GetAncestry(query.QueryParts, queryPartId);

        public static IEnumerable<IQueryPart> GetAncestry(IQueryPart root, IQueryPart queryPart) => GetAncestry(new[] { root }, queryPart.Guid);

        public static IEnumerable<IQueryPart> GetAncestry(IEnumerable<IQueryPart> roots, IQueryPart queryPart) => GetAncestry(roots, queryPart.Guid);

        public static IEnumerable<IQueryPart> GetAncestryWithSelf(IMdxQuery query, IQueryPart queryPart) => GetAncestryWithSelf(query.QueryParts, queryPart.Guid);

        public static IEnumerable<IQueryPart> GetAncestryWithSelf(this IQueryPart root, IQueryPart queryPart) => GetAncestryWithSelf(new[] { root }, queryPart.Guid);

        public static bool DoNotRecurseOnNamedSetOrCalcMember(this IQueryPart queryPart) => queryPart is PelvazoNamedSetInstance || queryPart is PelvazoCalculatedMemberInstance;

        public static bool DoNotRecurseOnMissingResource(this IQueryPart queryPart) => queryPart.MissingResources;

        private static IEnumerable<IQueryPart> GetAncestry(IEnumerable<IQueryPart> roots, Guid queryPartId) => GetAncestryWithSelf(roots, queryPartId).Skip(1);

        private static IEnumerable<IQueryPart> GetAncestryWithSelf(IEnumerable<IQueryPart> roots, Guid queryPartId)
        {
            var path = new List<IQueryPart>();
            var visited = new HashSet<IQueryPart>();
            foreach (var root in roots.Where(r => r != null))
            {
                if (FindPath(root, queryPartId, path, visited))
                {
                    path.Reverse();
                    return path;
                }
            }
            return Enumerable.Empty<IQueryPart>();
        }

        // Depth first; a part met twice (a resource referring back to itself) is not walked again.
        private static bool FindPath(IQueryPart queryPart, Guid queryPartId, List<IQueryPart> path, HashSet<IQueryPart> visited)
        {
            if (!visited.Add(queryPart)) return false;
            path.Add(queryPart);
            if (queryPart.Guid == queryPartId || Children(queryPart).Any(child => FindPath(child, queryPartId, path, visited)))
                return true;
            path.RemoveAt(path.Count - 1);
            return false;
        }

        private static bool Walk(IQueryPart queryPart, Predicate<IQueryPart> findPredicate, ProcessList processList, PreTraverseProcessNode preTraverseProcess,
            PostTraverseProcessNode postTraverseProcess, Predicate<IQueryPart> recursePredicate, List<IQueryPart> found, out bool postResult)
        {
            if (findPredicate != null && findPredicate(queryPart))
                found.Add(queryPart);
            preTraverseProcess?.Invoke(queryPart);

            var recursed = false;
            var childrenResult = false;
            if (recursePredicate == null || !recursePredicate(queryPart))
            {
                processList?.Invoke(queryPart);
                if (queryPart is FormulaMember { Formula: not null } formulaMember)
                    processList?.Invoke(formulaMember.Formula);

                foreach (var child in Children(queryPart).ToArray())
                {
                    recursed = true;
                    Walk(child, findPredicate, processList, preTraverseProcess, postTraverseProcess, recursePredicate, found, out var childResult);
                    childrenResult |= childResult;
                }
            }

            postResult = postTraverseProcess != null && postTraverseProcess(queryPart, childrenResult);
            return recursed;
        }

        private static IEnumerable<IQueryPart> Children(IQueryPart queryPart)
        {
            IEnumerable<IQueryPart> children = queryPart switch
            {
                Axis axis => Templates(axis).Append(axis.Sets),
                SetList setList => setList.Sets,
                SetComponentContainerSet container => Templates(container).Concat(container.Member != null && container.Member.HasValue ? new IQueryPart[] { container.Member.Value } : Array.Empty<IQueryPart>()),
                FormulaMember formulaMember => formulaMember.Formula?.Components ?? Enumerable.Empty<IQueryPart>(),
                MemberSet memberSet => Templates(memberSet).Concat(memberSet.Members),
                Tuple tuple => tuple.Members,
                PelvazoNamedSetInstance namedSet => Templates(namedSet).Append(namedSet.NamedSetResource?.ResourceForRead?.SetList),
                PelvazoCalculatedMemberInstance calculatedMember => calculatedMember.CalculatedMemberResource?.ResourceForRead?.Formula?.Components ?? Enumerable.Empty<IQueryPart>(),
                SetTemplateInstance or MemberTemplateInstance => Templates((ITemplateAugmentable)queryPart).Concat(TemplateValues((TypedTemplateInstance)queryPart)),
                TypedTemplateInstance template => TemplateValues(template),
                ITemplateAugmentable augmentable => Templates(augmentable),
                _ => Enumerable.Empty<IQueryPart>()
            };
            return children.Where(child => child != null);
        }

        private static IEnumerable<IQueryPart> Templates(ITemplateAugmentable augmentable) => (IEnumerable<IQueryPart>)augmentable.TemplateInstances ?? Enumerable.Empty<IQueryPart>();

        // Only field values that are query parts; strings and numbers are skipped.
        private static IEnumerable<IQueryPart> TemplateValues(TypedTemplateInstance template) => template.TemplateInstance.InstanceValues.Values.OfType<IQueryPart>();

        private static IEnumerable<IResourceReference> ResourceReferencesOf(IQueryPart queryPart)
        {
            if (queryPart is TypedTemplateInstance template)
                yield return template.TemplateResourceReference;
            if (queryPart is IExternalQueryPartContainer external)
                yield return external.ExternalResource;
        }
    }
}
