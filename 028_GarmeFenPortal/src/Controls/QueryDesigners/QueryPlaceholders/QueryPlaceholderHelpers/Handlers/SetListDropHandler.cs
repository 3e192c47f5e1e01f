/*
 * Handles drops onto a placeholder that holds a list of sets. Each kind of drop source (dimension
 * tree selections, tabs, another placeholder's part, or a resource) is turned into sets and passed
 * to the abstract add and move members that subclasses implement. Right-click drops go through
 * HandleContextMenuDrop, with SetListQueryPlaceholderAddSet as the assign callback, instead of
 * inserting directly. Direct inserts mark the added sets modified and return a
 * QueryModificationResult carrying the insert index and the sets as new tabs. An OLAP
 * hierarchy-conflict error during insert may be recovered by opening the template editor on a
 * single numeric template; any other error is rethrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using GarmeFen.Presentation;
using GarmeFen.Resources.Kpis;
using GarmeFen.Resources.Query;
using Pelvazo.CubeModel;
using Pelvazo.Query;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.QueryParts;
using Pelvazo.Utilities;
using Pelvazo.Collections;
using Pelvazo.Exceptions;
using Pelvazo.Olap.Query;
using GarmeFen.Portal.Controls.QueryDesigners.TemplateInstanceEditors;

namespace GarmeFen.Portal.Controls.QueryDesigners.QueryPlaceholders.QueryPlaceholderHelpers.Handlers
{
    /// <summary>
    /// Base for set-list drop handling; subclasses decide how sets are added to or moved into the
    /// concrete target, and each add member returns the position where the insertion happened.
    /// </summary>
    public abstract class SetListDropHandler<TContext> : DropHandler<TContext> where TContext : DropContext
    {
        /// <summary>
        /// Adds every set in the list to the target and returns the insert position, which callers
        /// store as InsertIndex on the result.
        /// </summary>
        protected abstract int SetListQueryPlaceholderAddSets(SetList setList);

        /// <summary>
        /// Adds one set; designer is true when a template instance editor is to be shown afterwards
        /// (template drops and the hierarchy-conflict retry) and false for plain inserts. This is
        /// also the assign callback handed to the context menu.
        /// </summary>
        protected abstract int SetListQueryPlaceholderAddSet(ISet setToAdd, bool designer);
        /// <summary>
        /// Moves the given parts, which may be clones, into the target; callers wrap the outcome in
        /// a QueryModificationResult together with the copy flag.
        /// </summary>
        protected abstract QueryPartMoveResult SetListQueryPlaceholderMoveSets(IEnumerable<IQueryPart> sourceQueryParts);

        protected SetListDropHandler(TContext context)
            : base(context)
        {
        }

        /// <summary>
        /// For a dimension tree drop, a right-click accepts one set and defers to the context menu.
        /// Otherwise attribute hierarchies are swapped for their first levels and all sets are
        /// added. The result lists them as new tabs plus the first partially qualified template
        /// instance among them.
        /// </summary>
        protected override QueryModificationResult HandleDimensionTreeDrop()
        {
            SetList setList = Context.DimensionTreeSets;

            if (Context.IsRightClick)
            {
                // The context menu assigns one set at a time, so a selection of two or more sets
                // is refused here.
                if (setList.Sets.Count > 1)
                    throw new LocalizedException("Multiple dimension tree sets right-click-dropped on SetList placeholder",
                        TemplateInstanceEditorText.ErrorMessage_TemplatesSingleSetAtATime, Pelvazo.Query.QueryText.Error_Query);

                return HandleContextMenuDrop<ISet>(SetListQueryPlaceholderAddSet, setList);
            }

            var result = new QueryModificationResult();

            try
            {
                // Reassigned before the add, so that once it succeeds the catch handler and the
                // later marking and tab steps all work on the substituted sets rather than the
                // tree's originals.
                setList = ReplaceAttributesWithFirstLevels(setList);
                result.InsertIndex = SetListQueryPlaceholderAddSets(setList);
            }
            catch (OlapException olapException)
            {
                // A non-null result comes back only for a hierarchy conflict on a lone container
                // set that wraps a single numeric template; any other failure is rethrown
                // unchanged.
                result = ShowInstanceEditorForHierarchyConflictOnDefaultedFields(olapException, setList);
                if (result != null)
                    return result;
                throw;
            }

            // mark all newly created sets as modified
            setList.Sets.ForEach(s => s.SetModified(true));

            // NewTemplateInstance is the first partially qualified instance found in the added
            // sets, or the default when there is none.
            result.NewTabs.AddRange(setList.Sets);
            result.NewTemplateInstance = MdxQuery.GetPartiallyQualifiedTemplateInstances(setList.Sets).FirstOrDefault();

            return result;
        }

        /// <summary>
        /// Builds a new SetList instead of changing the incoming one, applying the per-set
        /// substitution below to each set in order.
        /// </summary>
        private SetList ReplaceAttributesWithFirstLevels(SetList setList)
        {
            return new SetList(setList.Sets.Select(ReplaceAttributeWithFirstLevel));
        }

        private ISet ReplaceAttributeWithFirstLevel(ISet set)
        {
            // Unwraps the set and, when that gives a Hierarchy, looks up the hierarchy's first
            // level by unique name in the cube definition and wraps it in a new Level. A dropped
            // attribute hierarchy thus becomes its top level. When this yields null, the original
            // set is kept unchanged.
            var attribute =
                set.UnwrapSets(true)
                    .IfIs<Hierarchy, Level>(h => Context.CubeDefinition.GetFirstLevel(h.UniqueName)
                                                    .Safe(l => new Level(l.UniqueName)));
            return attribute ?? set;
        }

        /// <summary>
        /// With PreferCopy, the tabs are cloned with fresh GUIDs so the originals stay in place.
        /// Without it, a right-click drop uses references where needed, and a normal drop hands the
        /// original parts to the move method.
        /// </summary>
        protected override QueryModificationResult HandleMultipleTabDrop(IReadOnlyList<IQueryPart> sourceQueryParts)
        {
            if (Context.IsRightClick)
            {
                var assignFunc = (AddQueryPartToTargetPlaceholder<ISet>) SetListQueryPlaceholderAddSet;
                var sourceParts = Context.PreferCopy
                    ? sourceQueryParts.CloneAndUpdateGuids()
                    : CreateReferencesAsRequired(sourceQueryParts);
                return HandleContextMenuDrop(assignFunc, sourceParts);
            }

            // The copy flag travels with the move result so the caller can tell a copy from a
            // move.
            return new QueryModificationResult(SetListQueryPlaceholderMoveSets(
                Context.PreferCopy
                    ? sourceQueryParts.CloneAndUpdateGuids()
                    : sourceQueryParts), Context.PreferCopy);
        }

        /// <summary>
        /// For a drop from another placeholder, its query part is taken and referenced when
        /// required. A right-click goes to the context menu; otherwise the part must convert to a
        /// set, which is added as a one-set list. A placeholder that yields no part gives an empty
        /// result.
        /// </summary>
        protected override QueryModificationResult HandlePlaceholderDrop()
        {
            var sourcePlaceholder = Context.SourcePlaceholder;
            var queryPart = sourcePlaceholder.GetPlaceholderQueryPart(PlaceholderHelper);
            if (queryPart != null)
            {
                var reference = CreateReferenceAsRequired(queryPart);


                if (Context.IsRightClick)
                {
                    return HandleContextMenuDrop<ISet>(SetListQueryPlaceholderAddSet, reference);
                }

                // A null from ToSet means the part is not a set, which this target cannot hold.
                var asSet = reference.ToSet();
                if(asSet == null)
                    throw new LocalizedException("Non-set placeholder dropped on SetList placeholder",
                        TemplateInstanceEditorText.ErrorMessage_OnlySetsCanBePlacedInASetPlaceholder, Pelvazo.Query.QueryText.Error_Query);

                var setList = new SetList(asSet);

                var queryInsertPosition = SetListQueryPlaceholderAddSets(setList);

                // Marked modified as in the dimension tree path, but no template instance is
                // reported for this kind of drop.
                setList.Sets.ForEach(s => s.SetModified(true));

                var result = new QueryModificationResult
                             {
                                 InsertIndex = queryInsertPosition
                             };
                result.NewTabs.AddRange(setList.Sets);

                return result;
            }
            return new QueryModificationResult
                   {
                       // no changes
                   };
        }

        /// <summary>
        /// A drop with no resource id gives an empty result. A single resource is fetched for write
        /// and dispatched by kind, checked in this order: the insert-function system resource,
        /// calculated member, named set, expression template, KPI. Any other kind is rejected with
        /// a localized error.
        /// </summary>
        protected override QueryModificationResult HandleResourceDrop()
        {
            var resourceId = GetDroppedResourceId();

            if (resourceId == Guid.Empty)
            {
                return new QueryModificationResult();
            }

            var resource = GetDroppedResource(resourceId);

            if (resource.Id == SystemResources.InsertFunction)
            {
                return SetListQueryPlaceholderInsertFunctionDrop();
            }
            if (resource is PelvazoCalculatedMember)
            {
                return SetListQueryPlaceholderCalculatedMemberDrop(resource);
            }
            if (resource is Pelvazo.Query.QueryParts.PelvazoNamedSet)
            {
                return SetListQueryPlaceholderNamedSetDrop(resource);
            }
            if (resource is ExpressionTemplate)
            {
                return SetListQueryPlaceholderTemplateDrop(resourceId);
            }
            if (resource is Kpi)
            {
                return SetListQueryPlaceholderResourcePartDrop(resource);
            }
            throw new LocalizedException("Invalid resource dropped on SetList placeholder",
                        GarmeFen.Resources.Query.QueryText.ErrorMessage_NotAValidResourceForThisField, Pelvazo.Query.QueryText.Error_Query);
        }

        /// <summary>
        /// Throws when more than one id is present, so SingleOrDefault below sees zero or one id
        /// and gives Guid.Empty when there is none.
        /// </summary>
        protected Guid GetDroppedResourceId()
        {
            if (Context.ResourceIds.CountExceeds(1))
            {
                throw new LocalizedException("Multiple resources dropped on SetList placeholder",
                    TemplateInstanceEditorText.ErrorMessage_ResourceExplorerOneAtATime, Pelvazo.Query.QueryText.Error_Query);
            }

            return Context.ResourceIds.SingleOrDefault();
        }

        /// <summary>
        /// Fetches through the secure resource service for write, passing the current user.
        /// </summary>
        protected static Resource GetDroppedResource(Guid resourceId)
        {
            return SecureResourceService.Static.GetResourceForWrite(resourceId, User.CurrentUser);
        }

        /// <summary>
        /// Insert-function always goes through the context menu, with the shared placeholder
        /// instance as the part to assign.
        /// </summary>
        private QueryModificationResult SetListQueryPlaceholderInsertFunctionDrop()
        {
            var assignFunc = (AddQueryPartToTargetPlaceholder<ISet>)SetListQueryPlaceholderAddSet;

            return HandleContextMenuDrop(assignFunc, InsertFunctionPlaceholder.Instance);
        }

        private QueryModificationResult SetListQueryPlaceholderCalculatedMemberDrop(Resource resource)
        {
            var calcMember = (PelvazoCalculatedMember)resource;

            // The calculated member instance is wrapped in a container set so it can sit in a set
            // list, and is marked modified before either path is taken.
            var instance = new SetComponentContainerSet(CreateCalculatedMemberInstance(calcMember));
            instance.SetModified(true);

            if (Context.IsRightClick)
            {
                var assignFunc = (AddQueryPartToTargetPlaceholder<ISet>)SetListQueryPlaceholderAddSet;
                return HandleContextMenuDrop(assignFunc, instance);
            }

            // designer false: calculated members and named sets are inserted without asking for
            // the template editor.
            int queryInsertPosition = SetListQueryPlaceholderAddSet(instance, false);

            return new QueryModificationResult
                   {
                       InsertIndex = queryInsertPosition,
                       NewTabs = {instance}
                   };
        }

        /// <summary>
        /// Follows the calculated member flow, except that the named set instance is added as
        /// created, without a container wrapper.
        /// </summary>
        private QueryModificationResult SetListQueryPlaceholderNamedSetDrop(Resource resource)
        {
            var namedSet = (Pelvazo.Query.QueryParts.PelvazoNamedSet)resource;

            var instance = CreateNamedSetInstance(namedSet);
            instance.SetModified(true);

            if (Context.IsRightClick)
            {
                var assignFunc = (AddQueryPartToTargetPlaceholder<ISet>) SetListQueryPlaceholderAddSet;
                return HandleContextMenuDrop(assignFunc, instance);
            }

            int queryInsertPosition = SetListQueryPlaceholderAddSet(instance, false);

            return new QueryModificationResult
                   {
                       InsertIndex = queryInsertPosition,
                       NewTabs = {instance}
                   };
        }

        /// <summary>
        /// Creates a template instance, fills defaults for its dimension and attribute fields, and
        /// requires it to convert to a set. A template that has fields but none the editor can
        /// render is usable only through the context menu and is refused here.
        /// </summary>
        private QueryModificationResult SetListQueryPlaceholderTemplateDrop(Guid resourceId)
        {
            var templateInstance = TemplateInstanceCreation.CreateTemplateInstance(resourceId);
            DefaultForDimensionAndAttributeType(templateInstance);

            var set = templateInstance.ToSet();
            set.SetModified(true);

            if (set == null)
                throw new LocalizedException("Invalid template dropped on SetList placeholder",
                    TemplateInstanceEditorText.ErrorMessage_OnlySetsCanBePlacedInASetPlaceholder, Pelvazo.Query.QueryText.Error_Query);
            if (templateInstance.Fields.Any() && !TemplateInstanceEditor.HasRenderableFields(templateInstance.TemplateInstance))
                throw new LocalizedException("Reference template dropped on SetList placeholder",
                    TemplateInstanceEditorText.ErrorMessage_ContextMenuFunctionOnly, Pelvazo.Query.QueryText.Error_Query);

            var result = new QueryModificationResult();

            // When the helper wants the editor, the set is inserted in designer mode with insert
            // validation suppressed, so defaulted fields need not validate yet, and the instance
            // is returned for editing.
            if (PlaceholderHelper.ShouldShowTemplateInstanceEditor(templateInstance))
            {
                try
                {
                    set.SetSuppressValidationOnInsert(true);
                    result.InsertIndex = SetListQueryPlaceholderAddSet(set, true);
                    set.SetSuppressValidationOnInsert(false);
                }
                catch (OlapException olapException)
                {
                    // A hierarchy conflict raised by the defaulted fields is retried through the
                    // shared handler, which reopens the editor on the single numeric template.
                    result = ShowInstanceEditorForHierarchyConflictOnDefaultedFields(olapException, new SetList(set));
                    if (result != null)
                        return result;
                    throw;
                }
                result.NewTabs.Add(set);
                result.NewTemplateInstance = templateInstance;
            }
            else
            {
                // No editor is wanted, so this is a plain insert, and no template instance is
                // reported.
                result.InsertIndex = SetListQueryPlaceholderAddSet(set, false);
                result.NewTabs.Add(set);
            }

            return result;
        }

        /// <summary>
        /// KPI parts go through the shared resource-part drop, each wrapped in a container set and
        /// assigned with the set add callback.
        /// </summary>
        private QueryModificationResult SetListQueryPlaceholderResourcePartDrop(Resource resource)
        {
            var assignFunc = (AddQueryPartToTargetPlaceholder<ISet>) SetListQueryPlaceholderAddSet;
            return ResourcePartDrop(resource, rp => new SetComponentContainerSet(rp), assignFunc);
        }

        /// <summary>
        /// Recovers only from a hierarchy conflict whose list is a single SetComponentContainerSet
        /// with a FormulaMember whose formula holds one NumericTemplateInstance. It clears that
        /// template's dimensionality and re-adds the set in designer mode with recalculation
        /// suppressed, returning a result that opens the editor. Other codes or shapes give null,
        /// and the caller rethrows.
        /// </summary>
        protected QueryModificationResult ShowInstanceEditorForHierarchyConflictOnDefaultedFields(
            OlapException olapException, SetList setList)
        {
            if (OlapErrorCode.HierarchyConflict == olapException.ErrorCode)
            {
                // try to find the instance member in a single container set
                var singleSet = setList.Sets.ToList().SingleOrDefaultIfMore() as SetComponentContainerSet;
                if (singleSet == null)
                    return null;

                var formulaMember = singleSet.Member.Value as FormulaMember;
                if (formulaMember == null)
                    return null;

                var singleTemplate =
                    formulaMember.Formula.Components.SingleOrDefaultIfMore() as NumericTemplateInstance;
                if (singleTemplate == null)
                    return null;

                // currently dimensionality has been filled with the dim attribute from the dimension tree drop, clear it to 
                // match the behavior we get from dragging the template resource without the dumb dimension tree filler
                singleTemplate.Dimensionality.Clear();
                // set a flag to suppress dimensionality recalculation when the template field value is updated (from inside the formula when the dim tree hierarchy is dropped)
                singleTemplate.SuppressDimensionalityCalculation = true;

                var result = new QueryModificationResult
                {
                    InsertIndex = SetListQueryPlaceholderAddSet(singleSet, true)
                };

                // Cleared right after the add, so later field edits recalculate dimensionality
                // again.
                singleTemplate.SuppressDimensionalityCalculation = false;

                // First() is the same object as singleSet, because the list was checked to hold
                // just that set.
                result.NewTabs.Add(setList.Sets.First());
                result.NewTemplateInstance = singleTemplate;

                return result;
            }

            return null;
        }
    }
}
