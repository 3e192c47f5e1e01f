/*
 * Builds drop handlers for the fields of a template instance editor. A placeholder dragged from a
 * helper higher up the template instance stack yields no handler at all. Otherwise the field type
 * picks the handler, testing single query part, calculation set list, drillthrough override set
 * list, general set list, tuple and formula in that order; an unknown type throws. Every handler
 * receives a TemplateInstanceDropContext built from the drop info and the template instance
 * helper.
 */
using System;
using System.Linq;
using Pelvazo.Query.QueryParts;

namespace GarmeFen.Portal.Controls.QueryDesigners.QueryPlaceholders.QueryPlaceholderHelpers.Handlers
{
	internal class TemplateInstanceDropHandlerFactory : DropHandlerFactory
	{
		#region Private Fields

		private readonly TemplateInstanceQueryPlaceholderHelper _templateInstanceQueryPlaceholderHelper;

		#endregion

		#region Constructor

		public TemplateInstanceDropHandlerFactory(TemplateInstanceQueryPlaceholderHelper templateInstanceQueryPlaceholderHelper) : base(templateInstanceQueryPlaceholderHelper)
		{
			_templateInstanceQueryPlaceholderHelper = templateInstanceQueryPlaceholderHelper;
		}
		#endregion

		#region Overrides

		public override IDropHandler CreateDropHandler(TabDropInfo dropInfo, TypedQueryPlaceholder placeholder)
		{
			// The first key returned for this helper is skipped. Each remaining key is turned back
			// into a helper, and its designer placeholder guid is compared with the drop's source
			// id; a match returns null.
			return dropInfo.Source == TabDropSource.Placeholder && StackController.ParentPlaceholderHelperKeys(PlaceholderHelper.StatePocketKey)
															.Skip(1)
															.Select(PlaceholderHelper.FromStatePocketKey)
															.Any(hlpr => hlpr.DesignerPlaceholderGuid == dropInfo.SourcePlaceholderId)
			? null
			: CreateDropHandler((TemplateInstanceQueryPlaceholder)placeholder, dropInfo);
		}

		#endregion

		#region Private Methods

		private IDropHandler CreateDropHandler(TemplateInstanceQueryPlaceholder placeholder, TabDropInfo dropInfo)
		{
			if (placeholder.FieldType.IsSingleQueryPartField())
			{
				return GetQueryPartDropHandler(dropInfo);
			}

			// The calculation and drillthrough override set list tests run before the general set
			// list test, so those fields get their own handlers whenever they match.
			if (placeholder.FieldType.IsCalculationSetListField())
			{
				return GetCalculationSetListDropHandler(dropInfo);
			}

			if (placeholder.FieldType.IsDrillthroughOverrideSetListField())
			{
				return GetDrillthroughOverrideSetListDropHandler(dropInfo);
			}

			if (placeholder.FieldType.IsSetListField())
			{
				return GetSetListDropHandler(dropInfo);
			}

			if (placeholder.FieldType.IsTupleField())
			{
				return GetTupleDropHandler(dropInfo);
			}

			if (placeholder.FieldType.IsFormulaField())
			{
				return GetFormulaDropHandler(dropInfo);
			}

			// Reached only when none of the six field type tests matches.
			throw new InvalidOperationException($"Unknown field type: {placeholder.FieldType}");
		}

		private CalculationSetListDropHandler GetCalculationSetListDropHandler(TabDropInfo dropInfo)
		{
			return new CalculationSetListDropHandler(GetDropContext(dropInfo));
		}

		private IDropHandler GetDrillthroughOverrideSetListDropHandler(TabDropInfo dropInfo)
		{
			return new DrillthroughOverrideSetTemplateFieldDropHandler(GetDropContext(dropInfo));
		}

		protected override IDropHandler GetSetListDropHandler(TabDropInfo dropInfo)
		{
			return new TemplateInstanceSetListDropHandler(GetDropContext(dropInfo));
		}

		protected override IDropHandler GetQueryPartDropHandler(TabDropInfo dropInfo)
		{
			return new TemplateInstanceQueryPartDropHandler(GetDropContext(dropInfo));
		}

		protected override IDropHandler GetTupleDropHandler(TabDropInfo dropInfo)
		{
			return new TemplateInstanceTupleDropHandler(GetDropContext(dropInfo));
		}

		protected override IDropHandler GetFormulaDropHandler(TabDropInfo dropInfo)
		{
			return new TemplateInstanceFormulaDropHandler(GetDropContext(dropInfo));
		}

		private TemplateInstanceDropContext GetDropContext(TabDropInfo dropInfo)
		{
			return new TemplateInstanceDropContext(dropInfo, _templateInstanceQueryPlaceholderHelper);
		}
		#endregion

		#region  Properties
		private TemplateInstanceStackController StackController => _templateInstanceQueryPlaceholderHelper.StackController;

		#endregion
	}
}
