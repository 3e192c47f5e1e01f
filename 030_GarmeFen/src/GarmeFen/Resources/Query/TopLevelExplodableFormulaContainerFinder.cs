/*
 * Walks query parts and collects the outermost formula members and calculated member instances
 * that must be exploded, without descending into the ones it collects. A part qualifies when
 * explode-all mode is on, when it sits under an already exploded set or member template, when its
 * dimensionality meets one of the possible hierarchy conflicts, or, if requested, when it carries
 * a drill-through override. Template instances pass the exploded state to their nested set-list
 * fields through a shared scope flag. Results from sibling visits are merged by set union.
 */
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core;
using Pelvazo.Collections;
using Pelvazo.Patterns;
using Pelvazo.Query.QueryParts;

namespace GarmeFen.Resources.Query
{
    public class TopLevelExplodableFormulaContainerFinder : ReferenceFollowingQueryVisitor<IEnumerable<IQueryPart>>
    {
        /// <summary>
        /// Scope flag that starts false; VisitAllSetListFields switches it to true only while it
        /// visits an exploded template's fields.
        /// </summary>
        private readonly StateStack<bool> _explodeNonEmptyScope = new StateStack<bool>(false);
        private readonly bool _explodeAll;
        private readonly IEnumerable<string> _possibleHierarchyConflicts;
        private readonly bool _explodeAllDrillThroughOverrides;

        /// <summary>
        /// Explode-all mode: the conflict list stays null, which is allowed because
        /// ExplodeAllOrConflicts returns before reading it.
        /// </summary>
        public TopLevelExplodableFormulaContainerFinder(
            IReadOnlyCollection<IQueryPart> rootParts
        ) : base(rootParts)
        {
            _explodeAll = true;
        }

        /// <summary>
        /// Selective mode: _explodeAll stays false, so parts qualify only through the scope flag, a
        /// hierarchy conflict or a drill-through override.
        /// </summary>
        public TopLevelExplodableFormulaContainerFinder(
            IEnumerable<string> possibleHierarchyConflicts,
            bool explodeAllDrillThroughOverrides,
            IReadOnlyCollection<IQueryPart> rootParts
        ) : base(rootParts)
        {
            _possibleHierarchyConflicts = possibleHierarchyConflicts;
            _explodeAllDrillThroughOverrides = explodeAllDrillThroughOverrides;
        }

        /// <summary>
        /// Generally we want to find the top-most calculated members and set lists which have non-empty field-type properties set.
        /// The exception to this is when the parent contains hierarchies which could conflict with other members in the query.
        /// </summary>
        public static IEnumerable<IQueryPart> FindAll(
            IEnumerable<IQueryPart> queryParts,
            IReadOnlyCollection<IQueryPart> rootParts)
        {
            return new TopLevelExplodableFormulaContainerFinder(rootParts).Visit(queryParts);
        }

        public static IEnumerable<IQueryPart> Find(
            IEnumerable<IQueryPart> queryParts,
            IEnumerable<string> possibleHierarchyConflicts,
            IReadOnlyCollection<IQueryPart> rootParts,
            bool explodeAll,
            bool explodeAllDrillThroughOverrides = false)
        {
            // When explodeAll is true, possibleHierarchyConflicts and
            // explodeAllDrillThroughOverrides are ignored and FindAll is used.
            if (!explodeAll)
            {
                return new TopLevelExplodableFormulaContainerFinder(
                        possibleHierarchyConflicts, explodeAllDrillThroughOverrides, rootParts)
                    .Visit(queryParts);
            }

            return FindAll(queryParts, rootParts);
        }

        public override IEnumerable<IQueryPart> FormulaMember(FormulaMember formulaMember)
        {
            // The && binds before ||, so a drill-through override counts only when that mode is
            // on. The member itself is yielded and its contents are not visited.
            if (ExplodeAllOrConflicts(formulaMember) ||
                _explodeAllDrillThroughOverrides && HasDrillThroughOverride(formulaMember))
                yield return formulaMember;
        }

        private static bool HasDrillThroughOverride(FormulaMember formulaMember)
        {
            // Only a NumericTemplateInstance counts; a null result or any other type gives false
            // through ?. and == true.
            var numericTemplateInstance =
                formulaMember.UnwrapSingleNumericTemplateInstanceInFormulaContainer() as NumericTemplateInstance;
            return numericTemplateInstance?.HasDrillThroughOverride == true;
        }

        public override IEnumerable<IQueryPart> PelvazoCalculatedMember(
            PelvazoCalculatedMemberInstance pelvazoCalculatedMemberInstance)
        {
            if (ExplodeAllOrConflicts(pelvazoCalculatedMemberInstance) ||
                _explodeAllDrillThroughOverrides && HasDrillThroughOverride(pelvazoCalculatedMemberInstance))
                yield return pelvazoCalculatedMemberInstance;
        }

        private static bool HasDrillThroughOverride(PelvazoCalculatedMemberInstance pelvazoCalculatedMemberInstance)
        {
            // True when the override set contains at least one set.
            return pelvazoCalculatedMemberInstance.DrillthroughOverrideSet.Sets.Any();
        }

        public override IEnumerable<IQueryPart> SetTemplate(SetTemplateInstance setTemplateInstance)
        {
            return SetComponentTemplate(setTemplateInstance);
        }

        public override IEnumerable<IQueryPart> MemberTemplate(MemberTemplateInstance memberTemplateInstance)
        {
            return SetComponentTemplate(memberTemplateInstance);
        }

        private IEnumerable<IQueryPart> SetComponentTemplate(TypedTemplateInstance templateInstance)
        {
            // Example: a template with no conflicting hierarchy, outside an exploded scope, only
            // has its default field visited. A conflicting one has every set-list field visited
            // with the scope flag set, so each formula member inside it is collected.
            return !ExplodeAllOrConflicts(templateInstance)
                ? VisitDefaultFieldOnly(templateInstance)
                : VisitAllSetListFields(templateInstance);
        }

        private bool ExplodeAllOrConflicts(IQueryPart queryPart)
        {
            return _explodeAll
                   || _explodeNonEmptyScope.Current
                   || _possibleHierarchyConflicts.Intersect(queryPart.Dimensionality).Any();
        }

        private IEnumerable<IQueryPart> VisitAllSetListFields(TypedTemplateInstance templateInstance)
        {
            using (_explodeNonEmptyScope.Override(true))
            {
                // Values that are not query parts, including nulls, are dropped by OfType.
                var instanceDependencies =
                    templateInstance.Fields.Where(f => f.Value.FieldType == FieldType.SetList).Select(f =>
                        templateInstance.GetInstanceValue(f.Key)).OfType<IQueryPart>();
                // ToList runs the lazy visit while the override is still active. Without it, the
                // enumeration would run after disposal and read the flag as false.
                return Visit(instanceDependencies).ToList();
            }
        }

        private IEnumerable<IQueryPart> VisitDefaultFieldOnly(TypedTemplateInstance templateInstance)
        {
            return Visit(templateInstance.DefaultFieldInstanceValue as IQueryPart);
        }

        public override IEnumerable<IQueryPart> ReferenceSet(ReferenceSet referenceSet)
        {
            // With the switch off, references are not followed and contribute nothing.
            return CoreSwitch.LessDrillThroughCloning.Enabled
                ? base.ReferenceSet(referenceSet)
                : new IQueryPart[0];
        }

        public override IEnumerable<IQueryPart> ReferenceMember(ReferenceMember member)
        {
            return CoreSwitch.LessDrillThroughCloning.Enabled
                ? base.ReferenceMember(member)
                : new IQueryPart[0];
        }

        public override IEnumerable<IQueryPart> Reference(ReferenceQueryPart queryPart)
        {
            return CoreSwitch.LessDrillThroughCloning.Enabled
                ? base.Reference(queryPart)
                : new IQueryPart[0];
        }

        /// <summary>
        /// Leaf parts and unhandled parts contribute no results.
        /// </summary>
        protected override IEnumerable<IQueryPart> DefaultReturnValue => Enumerable.Empty<IQueryPart>();

        protected override IEnumerable<IQueryPart> Aggregate(IEnumerable<IQueryPart> one, IEnumerable<IQueryPart> two)
        {
            // Union drops duplicates, so a part reached through several paths is reported once.
            return one.Union(two);
        }
    }
}
