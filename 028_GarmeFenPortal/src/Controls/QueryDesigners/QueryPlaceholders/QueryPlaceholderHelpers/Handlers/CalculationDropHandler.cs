/*
 * Handles drops, pastes and tab moves onto a calculation placeholder of a cell set query designer.
 * A dropped resource must yield a calculation template instance. That instance takes the cell
 * set's current selections as its For sets and is inserted into the designer query at the drop
 * position. A tab can only be moved within the same placeholder: a clone is inserted at the drop
 * index and the original is removed. Pastes, placeholder drops and dimension tree drops are always
 * refused with a localized error.
 */
using System.Linq;
using System.Collections.Generic;
using Pelvazo.Collections;
using Pelvazo.Exceptions;
using Pelvazo.Olap.Query;
using Pelvazo.Query.QueryParts;
using GarmeFen.Portal.Controls.UserControls.ResourceControls;
using GarmeFen.Resources.CellSets;
using GarmeFen.Portal.Controls.QueryDesigners.TemplateInstanceEditors;

namespace GarmeFen.Portal.Controls.QueryDesigners.QueryPlaceholders.QueryPlaceholderHelpers.Handlers
{
	public class CalculationDropHandler : DropHandler<DropContext>
	{
		private readonly CellSetQueryPlaceholderHelper _cellSetQueryPlaceholderHelper;

		public CalculationDropHandler(DropContext context) : base(context)
		{
			// The target helper must be a CellSetQueryPlaceholderHelper, or this cast throws when
			// the handler is built.
			_cellSetQueryPlaceholderHelper = (CellSetQueryPlaceholderHelper)context.TargetPlaceholderHelper;
		}

		#region Private Properties

		/// <summary>
		/// Resource drops work on the designer's query, while tab moves work on the helper's
		/// AnalysisQuery.
		/// </summary>
		private AnalysisQuery AnalysisQuery => _cellSetQueryPlaceholderHelper.AnalysisQuery;
		private AnalysisQuery DesignerAnalysisQuery => (AnalysisQuery)DesignerQuery;
		#endregion

		#region Overrides

		protected override QueryModificationResult HandleResourceDrop()
		{
			var targetPlaceholder = (CalculationQueryPlaceholder) Context.TargetPlaceholder;
			var result = new QueryModificationResult();

			// Only the first resource id is used, and First throws if the drop carries none.
			var template = TemplateInstanceCreation.CreateTemplateInstance(Context.ResourceIds.First());

			if (template == null)
			{
				throw new LocalizedException("Invalid resource drop onto a calculation placeholder",
					Resources.Query.QueryText.ErrorMessage_NotAValidResourceForThisField, Pelvazo.Query.QueryText.Error_Query);
			}

			var calculationTemplate = template as CalculationTemplateInstance;
			if (calculationTemplate == null)
			{
				throw new LocalizedException("Invalid template drop onto a calculation placeholder",
					TemplateInstanceEditorText.ErrorMessage_ConditionalFormattingPlaceholderOnlyAcceptsConditionalFormattiongTemplates, Pelvazo.Query.QueryText.Error_Query);
			}

			// The cell set's selections, with measure captions, are copied into the template's For
			// sets so the new calculation covers what the cell set currently selects.
			var cellSetController = new CellSetController(StatePocketKey);
			var builder = new CellSetSelectionSetBuilder(cellSetController.ResourceInstance) { ForExternalUse = false, IncludeMeasureCaptions = true };

			cellSetController.PopulateSelections(builder);
			calculationTemplate.For.Sets.AddRange(builder.BuildSelectionSet().Sets);

			// The designer query state is ensured before the current calculations are read from
			// DesignerAnalysisQuery and the new one is added to it.
			_cellSetQueryPlaceholderHelper.EnsureDesignerQueryState(true, true);
			var currentCalculations = targetPlaceholder.GetCalculationsDataSource(DesignerAnalysisQuery);

			// The drop position becomes an index among the existing calculations, and the same
			// index is used for the insert and reported in the result.
			result.InsertIndex = Context.GetDropIndex(currentCalculations.Cast<IQueryPart>());
			targetPlaceholder.AddCalculation(DesignerAnalysisQuery, calculationTemplate, result.InsertIndex.Value);
			result.NewTabs.Add(calculationTemplate);
			result.NewTemplateInstance = calculationTemplate;
			return result;
		}

		public override QueryModificationResult HandlePaste(IReadOnlyList<IQueryPart> queryParts)
		{
			throw new LocalizedException("Pasted onto calculation placeholder", TemplateInstanceEditorText.ErrorMessage_FirstAddCalculation, Pelvazo.Query.QueryText.Error_Query);
		}

		protected override QueryModificationResult HandlePlaceholderDrop()
		{
			throw new LocalizedException("Dragged placeholder onto calculation placeholder", TemplateInstanceEditorText.ErrorMessage_FirstAddCalculation, Context.TargetPlaceholder.DisplayName);
		}

		protected override QueryModificationResult HandleSingleTabDrop(IQueryPart sourceQueryPart)
		{
			// A right-click drag is refused before the move, so the query is left as it was.
			if (Context.IsRightClick)
			{
				throw new LocalizedException("Right click dragged onto calculation placeholder", TemplateInstanceEditorText.ErrorMessage_CalculationPlaceholderCannotRightClickDrag, Pelvazo.Query.QueryText.Error_Query);
			}

			var moveResult = CalculationQueryPlaceholderMoveMember(sourceQueryPart);

			return new QueryModificationResult(moveResult, false);
		}

		protected override QueryModificationResult HandleDimensionTreeDrop()
		{
			throw new LocalizedException("Dimension tree drop onto calculation placeholder",
				TemplateInstanceEditorText.ErrorMessage_FirstAddCalculation, Pelvazo.Query.QueryText.Error_Query);
		}
		#endregion

		/// <summary>
		/// Moves a calculation tab within this placeholder. Tabs from another placeholder throw,
		/// and a part that is not an ICalculation or comes from another query gets an empty move
		/// result, so the query is left unchanged.
		/// </summary>
		private QueryPartMoveResult CalculationQueryPlaceholderMoveMember(IQueryPart sourceQueryPart)
		{
			var placeholder = (CalculationQueryPlaceholder)Context.TargetPlaceholder;

			if (!Context.IsSourceFromSamePlaceholder)
			{
				throw new LocalizedException("Dragged tab onto calculation placeholder from another placeholder", TemplateInstanceEditorText.ErrorMessage_ConditionalFormattingPlaceholderCannotDragTabFromOtherPlaceholder, Pelvazo.Query.QueryText.Error_Query);
			}

			var calculation = sourceQueryPart as ICalculation;

			if (calculation == null || !Context.IsSourceFromSameQuery)
			{
				return new QueryPartMoveResult();
			}

			// The clone gets a fresh guid so that removing by the original's guid below takes out
			// only the original and not the copy just added.
			var newCalcualtion = QueryPart.Clone(calculation);
			newCalcualtion.Guid = System.Guid.NewGuid();

			var calculations = placeholder.GetCalculationsDataSource(AnalysisQuery);
			var insertIndex = Context.GetDropIndex(calculations);

			// The clone is inserted before the original is removed, so the index is computed
			// against the list that still holds the original.
			placeholder.AddCalculation(AnalysisQuery, newCalcualtion, insertIndex);

			this.PlaceholderHelper.RemoveQueryPart(calculation.Guid, false);

			// clone the calc so that the event args that go to the web elements are the new guid.
			newCalcualtion.Guid = calculation.Guid;

			// The result names the original calculation and the index its clone was inserted at.
			return new QueryPartMoveResult(calculation.ToEnumerable(), insertIndex, true);
		}
	}
}
