/*
 * Carries out formula inserts and moves for a query formula placeholder by editing a formula
 * through the context's query builder. Moves clone the parts with new guids, insert the clones,
 * remove the originals from their source and then give the clones the originals' guids. Pastes are
 * appended at the end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using Pelvazo.Query;
using Pelvazo.Query.QueryParts;

namespace GarmeFen.Portal.Controls.QueryDesigners.QueryPlaceholders.QueryPlaceholderHelpers.Handlers;

public class QueryFormulaDropHandler(QueryDropContext context) : FormulaDropHandler<QueryDropContext>(context)
{
	protected override int FormulaQueryPlaceholderAddFormulaComponent(IQueryPart queryPart, int? index, bool designer)
	{
		// GetFormula sets the designer query state before reading the formula from DisplayQuery.
		var formula = GetFormula(designer);
		index ??= Context.GetDropIndex(formula.Components);

		Context.GetQueryBuilder(DisplayQuery).AddToFormula(formula, true, queryPart, index.Value);

		return index.Value;
	}

	Formula GetFormula(bool designer)
	{
		PlaceholderHelper.EnsureDesignerQueryState(designer, true);

		return ((FormulaQueryPlaceholder)Context.TargetPlaceholder).GetFormulaComponentDataSource.Invoke(DisplayQuery).Formula;
	}

	protected override QueryPartMoveResult FormulaQueryPlaceholderMoveComponents(IEnumerable<IQueryPart> sourceQueryParts)
	{
		var clonedParts = sourceQueryParts.Select(qp =>
		{
			var clone = qp.Clone();
			clone.Guid = Guid.NewGuid();

			return clone;
		}).ToList();

		var formula = ((FormulaQueryPlaceholder)Context.TargetPlaceholder).GetFormulaComponentDataSource.Invoke(Query).Formula;
		var index = Context.GetDropIndex(formula.Components);

		// Consecutive indexes keep the moved parts in their original order, e.g. three parts
		// dropped at 4 land at 4, 5 and 6; at -1 each part is appended.
		for (var i = 0; i < clonedParts.Count(); i++)
			Context.GetQueryBuilder(Query).AddToFormula(formula, true, clonedParts[i], index == -1 ? -1 : index + i);

		// Within the same placeholder the originals are removed from this formula directly. From
		// another placeholder, the source helper removes each one by guid.
		if (Context.IsSourceFromSamePlaceholder)
			sourceQueryParts.ForEach(formula.Remove);

		else

			foreach (var sourceQueryPart in sourceQueryParts)
				Context.SourcePlaceholderHelper.RemoveQueryPart(sourceQueryPart.Guid, false);

		// Until this point clones and originals never share a guid, so the removals above can only
		// affect the originals.
		sourceQueryParts.PairWith(clonedParts).ForEach(t => t.Item2.Guid = t.Item1.Guid);

		return new(sourceQueryParts, index, true);
	}

	/// <summary>
	/// Each pasted part is appended at -1, so the parts keep their order, and the result reports -1
	/// with all of them as new tabs.
	/// </summary>
	public override QueryModificationResult HandlePaste(IReadOnlyList<IQueryPart> queryParts)
	{
		var formula = ((FormulaQueryPlaceholder)Context.TargetPlaceholder).GetFormulaComponentDataSource.Invoke(Query).Formula;

		foreach (var queryPart in queryParts)

			Context.GetQueryBuilder(Query).AddToFormula(formula, true, queryPart, -1);

		var qmr = new QueryModificationResult();
		qmr.NewTabs.AddRange(queryParts);
		qmr.InsertIndex = -1;

		return qmr;
	}
}
