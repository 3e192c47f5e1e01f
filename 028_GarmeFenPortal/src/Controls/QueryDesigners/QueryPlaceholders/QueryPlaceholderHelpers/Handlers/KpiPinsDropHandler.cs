/*
 * Handles drops onto a KPI pin placeholder. A pin template resource or a single dimension tree
 * part each produce a new pin, which gets the placeholder's defaults and is added to a clone of
 * the KPI query at the drop index. For a dimension tree part, the default Pin template is created
 * and the part is placed into its @Needle formula, which is created first if the pin has none.
 * Pastes, placeholder drops and tab drops are refused. Both accepted paths first check that a
 * single-pin placeholder is still empty.
 */
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Localization;
using GarmeFen.Resources.Query.QueryBuilders;
using Pelvazo.Collections;
using Pelvazo.Exceptions;
using Pelvazo.Query;
using Pelvazo.Query.QueryParts;
using Pelvazo.Query.QueryParts.TemplateInstances;
using Pelvazo.Text;
using GarmeFen.Portal.Controls.QueryDesigners.TemplateInstanceEditors;

namespace GarmeFen.Portal.Controls.QueryDesigners.QueryPlaceholders.QueryPlaceholderHelpers.Handlers;

public class KpiPinsDropHandler(QueryDropContext context) : DropHandler<QueryDropContext>(context)
{
	KpiQueryPlaceholderHelper KpiQueryPlaceholderHelper => (KpiQueryPlaceholderHelper)Context.TargetPlaceholderHelper;
	Pelvazo.Olap.Query.KpiQuery KpiQuery => KpiQueryPlaceholderHelper.KpiQuery;

	protected override QueryModificationResult HandleResourceDrop()
	{
		// The emptiness check reads the stored KpiQuery, before DesignerQuery is replaced by its
		// clone.
		EnsureSinglePinPlaceholderIsEmpty();

		DesignerQuery = KpiQuery.Clone();
		var pinPlaceholder = (KpiPinQueryPlaceholder)Context.TargetPlaceholder;

		// Any template that is not a pin template instance is rejected with the add-a-needle
		// message.
		if (TemplateInstanceCreation.CreateTemplateInstance(Context.ResourceIds.First()) is not KpiPinTemplateInstance pin)
			throw new LocalizedException("Invalid template dropped on KPI pin placeholder", TemplateInstanceEditorText.ErrorMessage_AddANeedle, QueryText.Error_Query);

		pinPlaceholder.SetPinDefaults.Invoke(KpiQueryPlaceholderHelper, pin);

		return BuildDropResult(pin);
	}

	public override QueryModificationResult HandlePaste(IReadOnlyList<IQueryPart> queryParts)
	{
		throw new LocalizedException("Invalid query parts pasted directly onto KPI pin placeholder", TemplateInstanceEditorText.ErrorMessage_AddANeedle, QueryText.Error_Query);
	}

	protected override QueryModificationResult HandlePlaceholderDrop()
	{
		throw new LocalizedException("Invalid query parts dropped directly on KPI pin placeholder", TemplateInstanceEditorText.ErrorMessage_AddANeedle, QueryText.Error_Query);
	}

	protected override QueryModificationResult HandleMultipleTabDrop(IReadOnlyList<IQueryPart> sourceQueryParts)
	{
		throw new LocalizedException("Invalid query parts dropped directly on KPI pin placeholder", TemplateInstanceEditorText.ErrorMessage_AddANeedle, QueryText.Error_Query);
	}

	protected override QueryModificationResult HandleDimensionTreeDrop()
	{
		EnsureSinglePinPlaceholderIsEmpty();
		DesignerQuery = KpiQuery.Clone();

		var pinPlaceholder = (KpiPinQueryPlaceholder)Context.TargetPlaceholder;

		if (Context.DimensionTreeQueryParts.CountExceeds(1))
			throw new LocalizedException("Multiple dimension tree parts dropped on KPI pin placeholder", TemplateInstanceEditorText.ErrorMessage_AcceptsOnlySingleItemAtATime, QueryText.Error_Query);

		var pin = (KpiPinTemplateInstance)TemplateInstanceCreation.CreateTemplateInstance(SystemResources.Pin);
		pinPlaceholder.SetPinDefaults.Invoke(KpiQueryPlaceholderHelper, pin);

		// When the pin has no needle yet, a member-type formula is created and named by formatting
		// the pin name and the @Needle field name into a localized string.
		var needle = (FormulaMember)pin.GetInstanceValue("@Needle");

		if (needle is null)
			pin.SetInstanceValue("@Needle",
			                     needle = new(new(FormulaType.Member), new LocalizableString(TemplateInstanceText.ReferenceableTemplateFormula.FormatWith(pin.Name, pin.Fields["@Needle"].Name))));

		// The drop index is measured against the needle formula's own components, not against the
		// pins.
		var insertIndex = Context.GetDropIndex(needle.Formula.Components);

		Context.GetQueryBuilder(KpiQuery).AddToFormula(needle.Formula, needle.TemplateFieldContainer, Context.DimensionTreeQueryParts.First(), insertIndex);

		return BuildDropResult(pin);
	}

	/// <summary>
	/// Finds the pin's position as the drop index among the placeholder's pins in DesignerQuery,
	/// adds the pin there through the KPI query builder and reports that index, the pin and its
	/// tab.
	/// </summary>
	QueryModificationResult BuildDropResult(KpiPinTemplateInstance pin)
	{
		var pinPlaceholder = (KpiPinQueryPlaceholder)Context.TargetPlaceholder;
		var insertIndex = Context.GetDropIndex(pinPlaceholder.GetKpiPinDataSource.Invoke(KpiQueryPlaceholderHelper, DesignerQuery));

		((KpiQueryBuilder)Context.GetQueryBuilder(DesignerQuery)).AddPinAt(insertIndex, pin);

		return new() { InsertIndex = insertIndex, NewTemplateInstance = pin, NewTabs = { pin } };
	}

	void EnsureSinglePinPlaceholderIsEmpty()
	{
		var pinPlaceholder = (KpiPinQueryPlaceholder)Context.TargetPlaceholder;

		// Only placeholders of a type other than Others are limited to one pin, and only an
		// existing count of exactly 1 blocks the drop.
		if (pinPlaceholder.PlaceholderType != KpiPlaceholderType.Others && pinPlaceholder.GetKpiPinDataSource.Invoke(KpiQueryPlaceholderHelper, KpiQuery).Count == 1)
		{
			throw new LocalizedException("Single-pin KPI placeholder already has a pin", TemplateInstanceEditorText.ErrorMessage_FirstRemoveTheExistingNeedle, QueryText.Error_Query);
		}
	}
}
