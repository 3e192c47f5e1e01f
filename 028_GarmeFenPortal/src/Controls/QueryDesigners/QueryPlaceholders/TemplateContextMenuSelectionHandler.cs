/*
 * Handles a template chosen from a placeholder tab's context menu. HandleSelection resolves the
 * chosen template and the tabs' query parts into fields and checks that the template has a usable
 * default field. It then hands the work to a regular or reference applicator and sets where the
 * resulting tabs are inserted. The fields hold the state of the most recent selection and are
 * overwritten by each call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using Pelvazo.Query.QueryParts;
using Pelvazo.UI.OptionItems;
using Pelvazo.Exceptions;
using Pelvazo.Text;
using GarmeFen.Portal.Controls.QueryDesigners.QueryPlaceholders.QueryPlaceholderHelpers.Handlers;

namespace GarmeFen.Portal.Controls.QueryDesigners.QueryPlaceholders
{
    internal class TemplateContextMenuSelectionHandler
    {
        private readonly PlaceholderHelper _helper;
        private TypedQueryPlaceholder _placeholder;
        private int _tabIndex;
        private TypedTemplateInstance _typedTemplateInstance;
        private IReadOnlyList<IQueryPart> _queryParts;
        private QueryPartWrapper _queryPartWrapper;    

        internal TemplateContextMenuSelectionHandler(PlaceholderHelper helper)
        {
            _helper = helper;            
        }

        internal QueryModificationResult HandleSelection(PelvazoOptionItemBase contextMenuItem, TypedQueryPlaceholder placeholder, IEnumerable<Guid> tabIds, int tabIndex)
        {
            Prepare(placeholder, tabIds, tabIndex, contextMenuItem);
            if(!IsValidTemplate)
            {
                return null;
            }

            return ApplyTemplateInstance();
        }

        private void Prepare(TypedQueryPlaceholder placeholder, IEnumerable<Guid> tabIds, int tabIndex, PelvazoOptionItemBase contextMenuItem)
        {
            _placeholder = placeholder;
            _tabIndex = tabIndex;
            _typedTemplateInstance = GetInstanceOfSelectedTemplate(contextMenuItem);
            _queryParts = FindContextQueryParts(tabIds);
            // A lone wrapper is kept for the applicators, which replace the wrapper itself, while
            // the part list is narrowed to the part inside it.
            _queryPartWrapper = _queryParts.SingleOrDefaultIfMore() as QueryPartWrapper;
            if(_queryPartWrapper != null)
            {
                _queryParts = new[] { _queryPartWrapper.QueryPart };
            }
        }

        private QueryModificationResult ApplyTemplateInstance()
        {
            try
            {
                return TryApplyTemplateInstance();
            }
            catch(LocalizedException e)
            {
                // A LocalizedException with an advanced message becomes a result carrying that
                // message; any other exception propagates.
                if(e.AdvancedErrorMessage.IsNotEmpty())
                {
                    return new QueryModificationResult { ErrorMessage = e.AdvancedErrorMessage };
                }
                throw;
            }
        }

        private QueryModificationResult TryApplyTemplateInstance()
        {
            var result = GetApplicatorForTemplateType().ApplyTemplate();
            SetInsertIndex(result);
            // Every context part is marked modified after the applicator runs, including when a
            // reference template was only removed.
            _queryParts.ForEach(qp => qp.SetModified(true));
            return result ?? new QueryModificationResult();
        }

        private TemplateApplicator GetApplicatorForTemplateType()
        {
            TemplateApplicator applicator;
            if (!_typedTemplateInstance.TemplateInstance.IsReferenceTemplate)
            {
                applicator = new RegularTemplateApplicator();
            }
            else
            {
                applicator = new ReferenceTemplateApplicator();
            }
            applicator.Prepare(_helper, _queryParts, _queryPartWrapper, _placeholder, _typedTemplateInstance);
            return applicator;
        }

        private void SetInsertIndex(QueryModificationResult result)
        {
            if (result != null)
            {
                // Example: a reference template on three unwrapped tabs returns three new tabs
                // with source removal, so no index is set. When the parts came from a wrapper,
                // RemoveSourceTabs is false, so the new tabs go at the clicked tab's index.
                if (result.NewTabs.Count != _queryParts.Count || !result.RemoveSourceTabs)
                {
                    result.InsertIndex = _tabIndex;
                }
            }
        }

        private IReadOnlyList<IQueryPart> FindContextQueryParts(IEnumerable<Guid> tabIds) => tabIds.Select(_helper.FindQueryPart).ToList();

        /// <summary>
        /// The &amp;&amp; binds tighter than the ||, so a lone InsertFunctionPlaceholder needs no
        /// default field, while anything else needs a non-empty DefaultField name that is also a
        /// key of Fields. If the check fails, HandleSelection returns null.
        /// </summary>
        private bool IsValidTemplate => IsDefaultFieldOptional || TemplateHasDefaultField && TemplateHasDefaultFieldDefinition;

        private bool IsDefaultFieldOptional => _queryParts.SingleOrDefaultIfMore() is InsertFunctionPlaceholder;

        private bool TemplateHasDefaultField => _typedTemplateInstance.TemplateInstance.DefaultField.IsNotEmpty();

        private bool TemplateHasDefaultFieldDefinition => _typedTemplateInstance.Fields.ContainsKey(_typedTemplateInstance.TemplateInstance.DefaultField);

        private static TypedTemplateInstance GetInstanceOfSelectedTemplate(PelvazoOptionItemBase contextMenuItem)
        {
            // The menu item's Value is parsed as a Guid, so a value that is not a valid Guid
            // throws FormatException.
            return TemplateInstanceCreation.CreateTemplateInstance(new Guid(contextMenuItem.Value));
        }
    }
}
