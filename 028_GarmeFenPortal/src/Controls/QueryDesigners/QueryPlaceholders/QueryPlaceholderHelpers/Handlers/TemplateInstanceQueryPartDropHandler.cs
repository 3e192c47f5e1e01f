/*
 * Handles dropping one query part onto a template instance field that holds a single part. A
 * right-click offers the context menu with a clone or a reference. Otherwise the part is assigned
 * to the field; when it comes from the same instance, the wrapper-and-rollback scheme of the
 * formula handler is used.
 */
using System;
using GarmeFen.Portal.Controls.QueryDesigners.QueryPlaceholders;
using Pelvazo.Query.QueryParts;

namespace GarmeFen.Portal.Controls.QueryDesigners.QueryPlaceholders.QueryPlaceholderHelpers.Handlers
{
    public class TemplateInstanceQueryPartDropHandler : QueryPartDropHandler<TemplateInstanceDropContext>
    {
        public TemplateInstanceQueryPartDropHandler(TemplateInstanceDropContext context)
            : base(context)
        {
        }

        protected override QueryModificationResult HandleSingleTabDrop(IQueryPart sourceQueryPart)
        {
            if (Context.IsRightClick)
            {
                var assignFunc = (AddQueryPartToTargetPlaceholder<IQueryPart>) AssignQueryPartToTargetPlaceholder;
                var sourcePart = Context.PreferCopy
                    ? sourceQueryPart.CloneAndUpdateGuids()
                    : CreateReferenceAsRequired(sourceQueryPart);
                return HandleContextMenuDrop(assignFunc, sourcePart);
            }

            return new QueryModificationResult(MoveQueryPart(Context.PreferCopy ? sourceQueryPart.CloneAndUpdateGuids() : sourceQueryPart), Context.PreferCopy);
        }

        private QueryPartMoveResult MoveQueryPart(IQueryPart sourceQueryPart)
        {
            PlaceholderHelper.EnsureDesignerQueryState(false, false);

            QueryPartWrapper sourceQueryPartWrapper = null;
            IQueryPart queryPartToAssign;
            // There are three sources. From the same instance, the part is swapped for a
            // fresh-GUID wrapper and its unwrapped form is assigned. From elsewhere in the query,
            // a reference is created as required. From another query, the unwrapped part is cloned
            // with new GUIDs.
            if (Context.IsSourceFromSameTemplateInstance)
            {
                sourceQueryPartWrapper = new QueryPartWrapper(sourceQueryPart) { Guid = Guid.NewGuid() };
                Context.TemplateInstanceQueryPlaceholderHelper.ReplaceQueryPart(sourceQueryPart, sourceQueryPartWrapper, Context.GetTargetTemplateInstance());
                queryPartToAssign = sourceQueryPart.UnwrapSets(false);

            }
            else if (Context.IsSourceFromSameQuery)
            {
                queryPartToAssign = CreateReferenceAsRequired(sourceQueryPart);
            }
            else
            {
                queryPartToAssign = sourceQueryPart.UnwrapSets(false).CloneAndUpdateGuids();
            }

            // try adding queryPart to target
            try
            {
                QueryPartQueryPlaceholderAssignQueryPart(queryPartToAssign, false);
            }
            catch when (sourceQueryPartWrapper != null)
            {
                Context.TemplateInstanceQueryPlaceholderHelper.ReplaceQueryPart(sourceQueryPartWrapper, sourceQueryPart, Context.GetTargetTemplateInstance());
                throw;
            }

            // remove queryPart from source if necessary
            if (sourceQueryPartWrapper != null)
            {
                // After a successful assign, the wrapper left at the source position is removed.
                Context.SourcePlaceholderHelper.RemoveQueryPart(sourceQueryPartWrapper.Guid, false);
            }

            // Reports the assigned part at index 0, along with whether it was a move within the
            // instance.
            return new QueryPartMoveResult(new[] { queryPartToAssign }, 0, sourceQueryPartWrapper != null);
        }

        /// <summary>
        /// Sets the requested designer state on the helper, then assigns the part as the field's
        /// value through a query builder for the target instance.
        /// </summary>
        protected override void QueryPartQueryPlaceholderAssignQueryPart(IQueryPart queryPart, bool designer)
        {
            PlaceholderHelper.EnsureDesignerQueryState(designer, true);

            var placeholder = Context.TargetTemplateInstancePlaceholder;
            var field = placeholder.Field;
            var templateInstanceQueryBuilder = Context.GetQueryBuilder(Context.GetTargetTemplateInstance());
            templateInstanceQueryBuilder.AssignQueryPart(field, queryPart);
        }
    }
}
