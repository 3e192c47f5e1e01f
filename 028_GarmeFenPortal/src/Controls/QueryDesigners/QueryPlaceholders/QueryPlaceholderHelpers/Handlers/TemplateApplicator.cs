/*
 * Abstract base for the two template applicators, holding the selection state they share and the
 * common step that swaps the selected query parts for one template instance. Prepare must be
 * called before ApplyTemplate, since every protected property stays null until it runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using Pelvazo.Query.QueryParts;
using GarmeFen.Portal.Controls.QueryDesigners.QueryPlaceholders;

namespace GarmeFen.Portal.Controls.QueryDesigners.QueryPlaceholders.QueryPlaceholderHelpers.Handlers
{
    internal abstract class TemplateApplicator
    {
        protected IReadOnlyList<IQueryPart> OriginalQueryParts { get; private set; }        
        protected QueryPartWrapper QueryPartWrapper { get; private set; }
        protected PlaceholderHelper Helper { get; private set; }
        protected TypedQueryPlaceholder Placeholder { get; private set; }
        protected TypedTemplateInstance ApplicatorTemplateInstance { get; private set; }        

        public void Prepare(PlaceholderHelper helper, IReadOnlyList<IQueryPart> queryParts, QueryPartWrapper queryPartWrapper, TypedQueryPlaceholder placeholder, TypedTemplateInstance typedTemplateInstance)
        {
            Helper = helper;
            OriginalQueryParts = queryParts;
            QueryPartWrapper = queryPartWrapper;
            Placeholder = placeholder;
            ApplicatorTemplateInstance = typedTemplateInstance;
        }

        public abstract QueryModificationResult ApplyTemplate();

        /// <summary>
        /// True when the selection was a single QueryPartWrapper, in which case OriginalQueryParts
        /// holds only the part inside it.
        /// </summary>
        protected bool IsSingleQueryPartInWrapper => QueryPartWrapper != null;

        /// <summary>
        /// Looks up the default field by name in the template instance's Fields, so it depends on
        /// that field being defined there.
        /// </summary>
        protected FieldType DefaultFieldType => ApplicatorTemplateInstance.TemplateInstance.Fields[ApplicatorTemplateInstance.TemplateInstance.DefaultField].FieldType;

        protected IEnumerable<IQueryPart> ReplaceQueryPartsWithTemplateInstance(TypedTemplateInstance typedTemplateInstance)
        {
            // The designer query state is set before any change and reset on any exception, which
            // is then rethrown unchanged.
            try
            {
                Helper.EnsureDesignerQueryState(true, false);
                RemoveQueryPartsAfterFirst();
                return ReplaceFirstQueryPartWithWrappedTemplateInstance(typedTemplateInstance);
            }
            catch
            {
                Helper.EnsureDesignerQueryState(false, false);
                throw;
            }
        }

        private void RemoveQueryPartsAfterFirst() => OriginalQueryParts.Skip(1).ForEach(qp => Helper.RemoveQueryPartFromDesignQuery(qp.Guid, false));

        private IEnumerable<IQueryPart> ReplaceFirstQueryPartWithWrappedTemplateInstance(TypedTemplateInstance typedTemplateInstance)
        {
            var placeholderWrapper = Placeholder.WrapForPlaceholder(typedTemplateInstance);
            // A wrapper, when present, is replaced as a whole; otherwise the first original part
            // takes the wrapped template instance, since the other parts were removed just before.
            return Helper.ReplaceQueryPart(QueryPartWrapper ?? OriginalQueryParts.First(), placeholderWrapper);
        }
    }
}
