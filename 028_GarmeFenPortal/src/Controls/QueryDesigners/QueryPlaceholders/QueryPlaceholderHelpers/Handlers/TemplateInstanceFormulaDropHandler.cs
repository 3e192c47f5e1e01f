/*
 * Supports drops onto a field inside a template instance. TemplateInstanceDropContext finds the
 * target typed instance in the display query by id, builds query builders for it, and tells
 * whether dragged parts already live inside it. TemplateInstanceFormulaDropHandler uses these to
 * add, move and paste parts into the field's formula. Moves inside one instance swap each source
 * part for a fresh-GUID wrapper and insert the originals. On failure the wrappers are swapped back
 * before rethrowing; on success they are removed from the source placeholder.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Portal.Controls.QueryDesigners.QueryPlaceholders;
using GarmeFen.Resources.Query;
using GarmeFen.Resources.Query.QueryBuilders;
using Pelvazo.Query;
using Pelvazo.Query.QueryParts;
using Pelvazo.Collections;
using Pelvazo.Collections.Trees;
using Pelvazo.Exceptions;
using Pelvazo.Olap.Query;

namespace GarmeFen.Portal.Controls.QueryDesigners.QueryPlaceholders.QueryPlaceholderHelpers.Handlers
{
    /// <summary>
    /// Drop context whose target placeholder must be a TemplateInstanceQueryPlaceholder; the cast
    /// in TargetTemplateInstancePlaceholder throws for any other kind.
    /// </summary>
    public class TemplateInstanceDropContext : DropContext
    {
        public TemplateInstanceDropContext(TabDropInfo dropInfo, TemplateInstanceQueryPlaceholderHelper templateInstanceQueryPlaceholderHelper)
            : base(dropInfo, templateInstanceQueryPlaceholderHelper)
        {
            TemplateInstanceQueryPlaceholderHelper = templateInstanceQueryPlaceholderHelper;
        }

        public TemplateInstanceQueryPlaceholderHelper TemplateInstanceQueryPlaceholderHelper { get; private set; }

        public TemplateInstanceQueryPlaceholder TargetTemplateInstancePlaceholder
        {
            get
            {
                return (TemplateInstanceQueryPlaceholder) TargetPlaceholder;
            }
        }

        /// <summary>
        /// Calls the instance's internal replace directly instead of the helper's ReplaceQueryPart;
        /// the formula handler uses it to restore originals after a failed add.
        /// </summary>
        public static void ReplaceQueryPartWithoutValidating(IQueryPart queryPart, IQueryPart replaceWithQueryPart,
            TypedTemplateInstance templateInstance)
        {
            templateInstance.ReplaceQueryPartInternal(queryPart, replaceWithQueryPart);
        }

        public TemplateInstanceQueryBuilder GetQueryBuilder(TypedTemplateInstance typedTemplateInstance)
        {
            var queryBuilder = new TemplateInstanceQueryBuilder(TargetPlaceholderHelper.DisplayQuery,
                typedTemplateInstance, TargetPlaceholderHelper.Connection);
            return queryBuilder;
        }

        public TypedTemplateInstance GetTargetTemplateInstance()
        {
            // fyi the templates are not linked (actual objects) like the main query parts now
            return (TypedTemplateInstance) TargetPlaceholderHelper.DisplayQuery.FindQueryPart(TargetTemplateInstancePlaceholder.TemplateInstanceId, false);
        }

        /// <summary>
        /// Searches the target instance for the GUID of the first source part only, so that one
        /// part decides the answer for the whole drop.
        /// </summary>
        public bool IsSourceFromSameTemplateInstance
        {
            get { return FindQueryPart(GetSourceQueryParts().First().Guid, GetTargetTemplateInstance()) != null; }
        }

        /// <summary>
        /// Recursive search over the instance's parts that matches by GUID; the validity flag is
        /// ignored, and null is returned when nothing matches.
        /// </summary>
        private static IQueryPart FindQueryPart(Guid id, TypedTemplateInstance templateInstance)
        {
            bool queryValid;
            return templateInstance
                .RecurseOnQuery(
                    n => n.Guid == id, null, null, null, null, out queryValid, 0)
                .FirstOrDefault();
        }
    }

    /// <summary>
    /// Formula drop handling for a formula stored in a template instance field rather than in the
    /// main query.
    /// </summary>
    public class TemplateInstanceFormulaDropHandler : FormulaDropHandler<TemplateInstanceDropContext>
    {
        public TemplateInstanceFormulaDropHandler(TemplateInstanceDropContext context)
            : base(context)
        {
        }

        private TemplateInstanceQueryPlaceholderHelper TemplateInstanceQueryPlaceholderHelper
        {
            get
            {
                return Context.TemplateInstanceQueryPlaceholderHelper;
            }
        }

        /// <summary>
        /// Adds one part to the field's formula and returns the index used. A single-line string
        /// field gets an expression formula, any other field a list. With no index given, -1 is
        /// passed, unless the field already holds a FormulaMember; then the drop position among its
        /// current components is computed before the add changes them.
        /// </summary>
        protected override int FormulaQueryPlaceholderAddFormulaComponent(IQueryPart queryPart, int? index, bool designer)
        {
            var targetPlaceholder = Context.TargetTemplateInstancePlaceholder;
            PlaceholderHelper.EnsureDesignerQueryState(designer, true);
            var templateInstance = Context.GetTargetTemplateInstance();
            var field = targetPlaceholder.Field;
            // select formula as add type if target field is single
            var formulaType = targetPlaceholder.FieldType == FieldType.SingleLineString ? FormulaType.Expression : FormulaType.List;

            if (!index.HasValue)
            {
                index = -1;
                if (templateInstance.GetInstanceValue(field) is FormulaMember formulaMember)
                {
                    // if no index specified, calculate now, but prior to new formula component being added
                    index = Context.GetDropIndex(formulaMember.Formula.Components);
                }
            }

            var templateInstanceQueryBuilder = Context.GetQueryBuilder(templateInstance);
            templateInstanceQueryBuilder.AddToFormula(formulaType, field, queryPart, index.Value);

            return index.Value;
        }

        protected override QueryPartMoveResult FormulaQueryPlaceholderMoveComponents(IEnumerable<IQueryPart> sourceQueryParts)
        {
            var targetPlaceholder = Context.TargetTemplateInstancePlaceholder;
            PlaceholderHelper.EnsureDesignerQueryState(false, false);

            var templateInstance = (TypedTemplateInstance)Query.FindQueryPart(targetPlaceholder.TemplateInstanceId, false);
            var field = targetPlaceholder.Field;
            var sourcePlaceholderHelper = Context.SourcePlaceholderHelper;

            IEnumerable<IQueryPart> faccTidyQueryParts;
            List<QueryPartWrapper> sourceQueryPartWrappers = null;
            // For a move within the same instance, each source part is replaced by a wrapper with
            // a new GUID. The original objects can then be inserted at the target, while the
            // wrappers hold their old places until they are removed.
            if (Context.IsSourceFromSameTemplateInstance)
            {
                sourceQueryPartWrappers =
                    sourceQueryParts.Select(qp => new QueryPartWrapper(qp) { Guid = Guid.NewGuid() }).ToList();

                foreach (var pair in sourceQueryParts.PairWith(sourceQueryPartWrappers))
                {
                    TemplateInstanceQueryPlaceholderHelper.ReplaceQueryPart(pair.Item1, pair.Item2, templateInstance);
                }

                faccTidyQueryParts = sourceQueryParts;
            }
            else
            {
                // Parts from elsewhere are referenced where required instead of being moved.
                faccTidyQueryParts = CreateReferencesAsRequired(sourceQueryParts);
            }

            int dropIndex = -1;
            // get drop position from target child placeholder
            if (templateInstance.GetInstanceValue(field) is FormulaMember formulaMember)
            {
                dropIndex = Context.GetDropIndex(formulaMember.Formula.Components);
            }

            // insert queryParts at positions
            int insertPosition = dropIndex;
            foreach (var sourceQueryPart in faccTidyQueryParts)
            {
                try
                {
                    Context.GetQueryBuilder(templateInstance).AddToFormula(field, sourceQueryPart, insertPosition == -1 ? -1 : insertPosition++);
                }
                catch
                {
                    // Only rollback moves
                    if (Context.IsSourceFromSameTemplateInstance)
                    {
                        // Puts each original back in place of its wrapper without validation, then
                        // rethrows the add error.
                        foreach (var pair in sourceQueryParts.PairWith(sourceQueryPartWrappers))
                        {
                            TemplateInstanceDropContext.ReplaceQueryPartWithoutValidating(pair.Item2, pair.Item1, templateInstance);
                        }
                    }
                    throw;
                }
            }

            // if added successfully, remove from old control and update guids
            if (sourceQueryPartWrappers != null)
            {
                foreach (var sourceQueryPartWrapper in sourceQueryPartWrappers)
                {
                    // Removing by the wrapper GUID deletes the placeholders left at the old
                    // positions, not the parts just inserted.
                    sourcePlaceholderHelper.RemoveQueryPart(sourceQueryPartWrapper.Guid, true);
                }
            }

            // The last argument records whether this was a move within the instance.
            return new QueryPartMoveResult(faccTidyQueryParts,
                dropIndex, sourceQueryPartWrappers != null);
        }

        /// <summary>
        /// Appends each pasted part to the end of the field's formula (index -1) in order, and
        /// reports them all as new tabs with InsertIndex -1.
        /// </summary>
        public override QueryModificationResult HandlePaste(IReadOnlyList<IQueryPart> queryParts)
        {
            var targetPlaceholder = Context.TargetTemplateInstancePlaceholder;
            PlaceholderHelper.EnsureDesignerQueryState(false, false);
            var templateInstance = (TypedTemplateInstance)Query.FindQueryPart(targetPlaceholder.TemplateInstanceId, false);
            var field = targetPlaceholder.Field;

            var templateInstanceQueryBuilder = Context.GetQueryBuilder(templateInstance);
            foreach (var queryPart in queryParts)
            {
                templateInstanceQueryBuilder.AddToFormula(field, queryPart, -1);
            }

            var result = new QueryModificationResult();
            result.NewTabs.AddRange(queryParts);
            result.InsertIndex = -1;
            return result;
        }
    }
}
