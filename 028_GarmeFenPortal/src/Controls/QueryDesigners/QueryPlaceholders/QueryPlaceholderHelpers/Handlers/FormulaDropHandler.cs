/*
 * Sends each kind of drop onto a formula placeholder down its own path and leaves the formula
 * editing itself to two abstract members that subclasses implement. Dimension tree parts, tabs,
 * parts from other placeholders and resources are first checked. They are then turned into query
 * parts by cloning, referencing or creating from templates, marked modified where needed and
 * inserted through FormulaQueryPlaceholderAddFormulaComponent. The index that insert returns is
 * reported in a QueryModificationResult together with the new tabs. Right-click drops go to
 * HandleContextMenuDrop instead of being inserted directly, and dropping an If template also
 * inserts Then, Else and EndIf after it.
 */
using JetBrains.Annotations;
using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using GarmeFen.Resources.CellSets;
using GarmeFen.Resources.Kpis;
using GarmeFen.Resources.Query.QueryBuilders;
using Pelvazo.Collections;
using Pelvazo.Exceptions;
using Pelvazo.Query;
using Pelvazo.Query.QueryParts;
using Pelvazo.Utilities;
using ResourceQueryText = GarmeFen.Resources.Query.QueryText;
using GarmeFen.Portal.Controls.QueryDesigners.TemplateInstanceEditors;

namespace GarmeFen.Portal.Controls.QueryDesigners.QueryPlaceholders.QueryPlaceholderHelpers.Handlers;

[PublicAPI]
public abstract class FormulaDropHandler<TContext>(TContext context) : DropHandler<TContext>(context) where TContext : DropContext
{
	/// <summary>
	/// A right-click drop may carry only one dimension tree set, which goes to the context menu. A
	/// plain drop may carry only one query part, which is marked modified, inserted at the drop
	/// index and returned as the only new tab.
	/// </summary>
	protected override QueryModificationResult HandleDimensionTreeDrop()
	{
		if (Context.IsRightClick)
		{
			if (Context.DimensionTreeSets.Sets.Count > 1)
				throw new LocalizedException("Multiple dimension tree sets dropped on formula placeholder", TemplateInstanceEditorText.ErrorMessage_TemplatesSingleSetAtATime, QueryText.Error_Query);

			return HandleContextMenuDrop<IFormulaComponent>(FormulaQueryPlaceholderAddFormulaComponent, Context.DimensionTreeSets);
		}

		if (Context.DimensionTreeQueryParts.CountExceeds(1))
			throw new LocalizedException("Multiple dimension tree parts dropped on formula placeholder", TemplateInstanceEditorText.ErrorMessage_AcceptsOnlySingleItemAtATime, QueryText.Error_Query);

		var index = FormulaQueryPlaceholderAddFormulaComponent(Context.DimensionTreeQueryParts.Single(), false);
		Context.DimensionTreeQueryParts.Single().SetModified(true);

		return new() { InsertIndex = index, NewTabs = { Context.DimensionTreeQueryParts.Single() } };
	}

	/// <summary>
	/// With PreferCopy the tabs are cloned with fresh guids, so the originals stay where they are.
	/// Without it, a right-click wraps the tabs through CreateReferencesAsRequired, while a plain
	/// drop hands the originals to the subclass move. PreferCopy is also passed into the result
	/// beside the move result.
	/// </summary>
	protected override QueryModificationResult HandleMultipleTabDrop(IReadOnlyList<IQueryPart> sourceQueryParts)
	{
		if (Context.IsRightClick)
		{
			return HandleContextMenuDrop<IFormulaComponent>
				(FormulaQueryPlaceholderAddFormulaComponent, Context.PreferCopy ? sourceQueryParts.CloneAndUpdateGuids() : CreateReferencesAsRequired(sourceQueryParts));
		}

		return new(FormulaQueryPlaceholderMoveComponents(Context.PreferCopy ? sourceQueryParts.CloneAndUpdateGuids() : sourceQueryParts), Context.PreferCopy);
	}

	/// <summary>
	/// Gives an empty result when the source placeholder yields no query part. Otherwise the part
	/// is wrapped through CreateReferenceAsRequired before it goes to the context menu or is
	/// inserted directly.
	/// </summary>
	protected override QueryModificationResult HandlePlaceholderDrop()
	{
		var dataSource = Context.SourcePlaceholder.GetPlaceholderQueryPart(PlaceholderHelper);

		if (dataSource is not null)
		{
			var queryPart = CreateReferenceAsRequired(dataSource);

			if (Context.IsRightClick)
				return HandleContextMenuDrop<IFormulaComponent>(FormulaQueryPlaceholderAddFormulaComponent, queryPart);

			queryPart.SetModified(true);

			return new() { NewTabs = { queryPart }, InsertIndex = FormulaQueryPlaceholderAddFormulaComponent(queryPart, false) };
		}

		return new();
	}

	/// <summary>
	/// Only the first dropped resource id is used, and it is fetched for write as the current user.
	/// The InsertFunction system id is checked before the type tests, and any resource that matches
	/// none of the branches throws a localized error.
	/// </summary>
	protected override QueryModificationResult HandleResourceDrop()
	{
		var resource = SecureResourceService.Static.GetResourceForWrite(Context.ResourceIds.First(), User.CurrentUser);

		if (resource.Id == SystemResources.InsertFunction)
			return FormulaQueryPlaceholderInsertFunctionDrop();

		if (resource is PelvazoCalculatedMember)
			return FormulaQueryPlaceholderCalculatedMemberDrop(resource);

		if (resource is ExpressionTemplate)
			return FormulaQueryPlaceholderTemplateDrop();

		if (resource is Analysis or Kpi)
			return FormulaQueryPlaceholderResourcePartDrop(resource);

		throw new LocalizedException("Invalid resource dropped on formula placeholder", ResourceQueryText.ErrorMessage_NotAValidResourceForThisField, QueryText.Error_Query);
	}

	/// <summary>
	/// Insert Function always goes through the context menu, using the shared
	/// InsertFunctionPlaceholder instance.
	/// </summary>
	QueryModificationResult FormulaQueryPlaceholderInsertFunctionDrop()
	{
		return HandleContextMenuDrop<IQueryPart>(FormulaQueryPlaceholderAddFormulaComponent, InsertFunctionPlaceholder.Instance);
	}

	QueryModificationResult FormulaQueryPlaceholderCalculatedMemberDrop(Resource resource)
	{
		var calculatedMemberInstance = CreateCalculatedMemberInstance((PelvazoCalculatedMember)resource);

		calculatedMemberInstance.SetModified(true);

		var insertIndex = FormulaQueryPlaceholderAddFormulaComponent(calculatedMemberInstance, false);

		return new() { InsertIndex = insertIndex, NewTabs = { calculatedMemberInstance } };
	}

	/// <summary>
	/// An If template is created together with its Then, Else and EndIf companions, so four
	/// instances are added in one call. Every other template is added on its own.
	/// </summary>
	QueryModificationResult FormulaQueryPlaceholderTemplateDrop()
	{
		var typedTemplateInstance = CreateDefaultTemplateInstance(Context.ResourceIds.First());
		var dropResult = new QueryModificationResult();

		if (typedTemplateInstance.IsSystemTemplate(SystemResources.If))
			AddTemplates(dropResult, typedTemplateInstance, CreateDefaultTemplateInstance(SystemResources.Then), CreateDefaultTemplateInstance(SystemResources.Else), CreateDefaultTemplateInstance(SystemResources.EndIf));
			
		else

			AddTemplates(dropResult, typedTemplateInstance);

		return dropResult;
	}

	/// <summary>
	/// A single template whose editor should be shown is inserted with designer true and reported
	/// as NewTemplateInstance. Otherwise the first template goes in at the drop index and each
	/// later one at the next index. For example, If dropped at 2 puts Then at 3, Else at 4 and
	/// EndIf at 5, while at -1 each one is appended in turn.
	/// </summary>
	void AddTemplates(QueryModificationResult dropResult, params TypedTemplateInstance[] typedTemplateInstances)
	{
		if (typedTemplateInstances.IsSingular() && Controls.PlaceholderHelper.ShouldShowTemplateInstanceEditor(typedTemplateInstances.Single()))
		{
			dropResult.InsertIndex = FormulaQueryPlaceholderAddFormulaComponent(typedTemplateInstances.Single(), true);
			dropResult.NewTemplateInstance = typedTemplateInstances.Single();
		}
		else if (typedTemplateInstances.Any())
		{
			dropResult.InsertIndex = FormulaQueryPlaceholderAddFormulaComponent(typedTemplateInstances.First(), false);
			var insertIndex = dropResult.InsertIndex.Value;

			foreach (var typedTemplateInstance in typedTemplateInstances.Skip(1))
			{
				// At -1 the index is left unchanged, because each append already lands after the
				// one before.
				if (!InsertingAtEnd(insertIndex))
					insertIndex++;

				FormulaQueryPlaceholderAddFormulaComponent(typedTemplateInstance, insertIndex, false);
			}
		}

		foreach (var typedTemplateInstance in typedTemplateInstances)
		{
			// Each instance is looked up in DisplayQuery's ancestry after insertion, and the first
			// ancestor is taken as its outer formula.
			var outerFormula = DisplayQuery.GetAncestry(typedTemplateInstance.Guid).First();

			// A numeric template inside a formula member that is not a template field container
			// reports the enclosing formula member as the new tab instead of itself.
			if (typedTemplateInstance is NumericTemplateInstance && outerFormula.IfIs<FormulaMember>(fm => !fm.TemplateFieldContainer))
			{
				dropResult.NewTabs.Add(outerFormula);
				continue;
			}

			dropResult.NewTabs.Add(typedTemplateInstance);
		}
	}

	/// <summary>
	/// -1 is the index AddTemplates treats as inserting at the end.
	/// </summary>
	static bool InsertingAtEnd(int insertIndex)
	{
		return insertIndex == -1;
	}

	/// <summary>
	/// Every template instance created here is marked modified and given dimension and attribute
	/// type defaults before it is inserted.
	/// </summary>
	TypedTemplateInstance CreateDefaultTemplateInstance(Guid templateInstanceId)
	{
		var typedTemplateInstance = TemplateInstanceCreation.CreateTemplateInstance(templateInstanceId);

		typedTemplateInstance.SetModified(true);

		DefaultForDimensionAndAttributeType(typedTemplateInstance);

		return typedTemplateInstance;
	}

	QueryModificationResult FormulaQueryPlaceholderResourcePartDrop(Resource resource)
	{
		return ResourcePartDrop<IQueryPart>(resource, rp => rp, FormulaQueryPlaceholderAddFormulaComponent);
	}

	/// <summary>
	/// Passes a null index, so the subclass works out the drop index itself.
	/// </summary>
	int FormulaQueryPlaceholderAddFormulaComponent(IQueryPart queryPart, bool designer)
	{
		return FormulaQueryPlaceholderAddFormulaComponent(queryPart, default, designer);
	}

	/// <summary>
	/// A null index lets the implementation choose the position. Designer is true only for a single
	/// template whose editor is shown, and the index actually used is returned.
	/// </summary>
	protected abstract int FormulaQueryPlaceholderAddFormulaComponent(IQueryPart queryPart, [CanBeNull] int? index, bool designer);

	protected abstract QueryPartMoveResult FormulaQueryPlaceholderMoveComponents(IEnumerable<IQueryPart> sourceQueryParts);
}
