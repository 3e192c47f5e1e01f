/*
 * Accepts only the three boundary templates on a KPI boundaries placeholder and inserts a new
 * boundary set at the drop index into a clone of the KPI query. Tabs may be reordered only within
 * the same placeholder, again on a fresh clone. Placeholder drops, dimension tree drops and tabs
 * from elsewhere throw localized errors that ask the user to add boundaries first.
 */
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Resources.Query.QueryBuilders;
using Pelvazo.Exceptions;
using Pelvazo.Olap.Query;
using Pelvazo.Query;
using Pelvazo.Query.QueryParts;
using GarmeFen.Portal.Controls.QueryDesigners.TemplateInstanceEditors;

namespace GarmeFen.Portal.Controls.QueryDesigners.QueryPlaceholders.QueryPlaceholderHelpers.Handlers;

public class KpiBoundariesDropHandler : QuerySetListDropHandler
{
	/// <summary>
	/// Cast from the context's target helper in the constructor, so building this handler for a
	/// non-KPI helper fails at once.
	/// </summary>
	readonly KpiQueryPlaceholderHelper _kpiQueryPlaceholderHelper;

	public KpiBoundariesDropHandler(QueryDropContext context) : base(context)
	{
		_kpiQueryPlaceholderHelper = (KpiQueryPlaceholderHelper)context.TargetPlaceholderHelper;
	}

	KpiQuery KpiQuery => _kpiQueryPlaceholderHelper.KpiQuery;

	protected override QueryModificationResult HandleResourceDrop()
	{
		// DesignerQuery is replaced by a fresh clone first, because both the drop index and the
		// added set are computed against it.
		DesignerQuery = KpiQuery.Clone();

		var boundaries = (SetListQueryPlaceholder)Context.TargetPlaceholder;
		var templateInstanceId = Context.ResourceIds.First();

		// MinimumAndMaximum, Boundaries and PercentOfValueBoundaries are the only template ids
		// accepted here.
		if (templateInstanceId != SystemResources.MinimumAndMaximum && templateInstanceId != SystemResources.Boundaries && templateInstanceId != SystemResources.PercentOfValueBoundaries)
			throw new LocalizedException("Invalid template dropped on KPI boundaries placeholder", TemplateInstanceEditorText.ErrorMessage_BoundairesPlaceholderOnlyAcceptsBoundaryTemplates, QueryText.Error_Query);

		var boundarySet = (SetTemplateInstance)TemplateInstanceCreation.CreateTemplateInstance(templateInstanceId);
		// The drop index is taken from the sets the boundaries data source returns for the cloned
		// query, and the same index is reported in the result.
		var dropIndex = Context.GetDropIndex(boundaries.GetSetListDataSource.Invoke(DesignerQuery).Sets);

		((KpiQueryBuilder)Context.GetQueryBuilder(DesignerQuery)).AddBoundarySet(boundarySet, dropIndex);

		return new() { InsertIndex = dropIndex, NewTemplateInstance = boundarySet, NewTabs = { boundarySet } };
	}

	protected override QueryModificationResult HandlePlaceholderDrop()
	{
		throw new LocalizedException("Invalid query part dropped directly on KPI boundaries placeholder", TemplateInstanceEditorText.ErrorMessage_FirstAddBoundaries, QueryText.Error_Query);
	}

	protected override QueryModificationResult HandleMultipleTabDrop(IReadOnlyList<IQueryPart> sourceQueryParts)
	{
		if (Context.IsSourceFromSamePlaceholder)
		{
			DesignerQuery = KpiQuery.Clone();
			return new(SetListQueryPlaceholderMoveSets(sourceQueryParts), false);
		}

		throw new LocalizedException("Tabs from another placeholder dropped on KPI boundaries placeholder", TemplateInstanceEditorText.ErrorMessage_FirstAddBoundaries, QueryText.Error_Query);
	}

	protected override QueryModificationResult HandleDimensionTreeDrop()
	{
		throw new LocalizedException("Dimension tree part dropped directly on KPI boundaries placeholder", TemplateInstanceEditorText.ErrorMessage_FirstAddBoundaries, QueryText.Error_Query);
	}
}
