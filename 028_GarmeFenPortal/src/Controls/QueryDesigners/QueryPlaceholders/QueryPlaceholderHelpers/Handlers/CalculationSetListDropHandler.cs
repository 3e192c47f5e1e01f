/*
 * Narrows template instance set list drop handling for a calculation set list field. Tabs from
 * other placeholders must be basic parts, placeholder drops do nothing, and templates from the
 * template explorer are refused; everything else goes to the base handler.
 */
using Pelvazo.Query.QueryParts;
using Pelvazo.Exceptions;
using GarmeFen.Portal.Controls.QueryDesigners.TemplateInstanceEditors;

namespace GarmeFen.Portal.Controls.QueryDesigners.QueryPlaceholders.QueryPlaceholderHelpers.Handlers
{
	public class CalculationSetListDropHandler : TemplateInstanceSetListDropHandler
	{
		public CalculationSetListDropHandler(TemplateInstanceDropContext context) : base(context)
		{
		}

		protected override QueryModificationResult HandleSingleTabDrop(IQueryPart sourceQueryPart)
		{
			if (!Context.IsSourceFromSamePlaceholder)
			{
				var setComponentContainer = sourceQueryPart as SetComponentContainerSet;
				// Because && binds tighter than ||, this throws when the part is from another
				// query, is not a SetComponentContainerSet, or has a member value that is none of
				// Measure, Member or Hierarchy.
				if (!Context.IsSourceFromSameQuery
					|| setComponentContainer == null
					|| !(setComponentContainer.Member.Value is Measure)
					&& !(setComponentContainer.Member.Value is Member)
					&& !(setComponentContainer.Member.Value is Hierarchy))
				{
					throw new LocalizedException("Invalid query part drop onto a calculation SetList placeholder", TemplateInstanceEditorText.ErrorMessage_BasicTypesDragOnly, Pelvazo.Query.QueryText.Error_Query);
				}
			}

			return base.HandleSingleTabDrop(sourceQueryPart);
		}

		protected override QueryModificationResult HandlePlaceholderDrop()
		{
			// An empty result leaves the query unchanged.
			return new QueryModificationResult();
		}

		protected override QueryModificationResult HandleResourceDrop()
		{
			if (Context.SourceType == TabDropSource.TemplateExplorer)
			{
				throw new LocalizedException("Template drop onto a calculation SetList placeholder", TemplateInstanceEditorText.ErrorMessage_PlaceholderTypeDoesNotAcceptTemplates, Pelvazo.Query.QueryText.Error_Query);
			}
			return base.HandleResourceDrop();
		}
	}
}
