/*
 * A base for placeholder helpers that build typed query placeholders (set list, filter, formula
 * and query part). Each one wraps a QueryPlaceholder, is registered through AddQueryPlaceholder
 * with true, and is returned for further setup. Filter and formula variants first set templates on
 * the wrapped placeholder. The helper reports that it is not a slicer helper. It also extends bin
 * drops so that option items are rebuilt when the query gains or loses parameterized template
 * instances.
 */
using Pelvazo.Query;
using Pelvazo.Olap.Query;
using System;
using System.Collections.Generic;
using GarmeFen.Resources;
using System.Linq;
using Pelvazo.Query.QueryParts;
using GarmeFen.Portal.Helpers;
using GarmeFen.Core.Resources.DataSources;

namespace GarmeFen.Portal.Controls
{
	public abstract class QueryPlaceholderHelper : PlaceholderHelper
	{
		protected QueryPlaceholderHelper(MdxQuery query, IStatePocket statePocket, ICubeConnectionInfo connection, TemplateInstanceStackController tiesController, IDictionary<Guid, int> placeholderSizes)
			: base(query, statePocket, connection, tiesController, placeholderSizes)
		{
		}

		protected QueryPlaceholderHelper(IStatePocket statePocket)
			: base(statePocket)
		{
		}

		protected SetListQueryPlaceholder AddSetListQueryPlaceholder(QueryPlaceholder queryPlaceholder, GetSetListDataSource getSetListDataSource, GetAddSet getAddSet, GetAddSets getAddSets, InlineTemplateType templates)
		{
			var result = new SetListQueryPlaceholder(queryPlaceholder, getSetListDataSource, getAddSet, getAddSets, templates);
			AddQueryPlaceholder(result, true);
			return result;
		}

		protected SetListQueryPlaceholder AddFilterQueryPlaceholder(QueryPlaceholder queryPlaceholder, GetSetListDataSource getSetListDataSource, GetAddSet getAddSet, GetAddSets getAddSets)
		{
			// Filters get CustomSet as their default template and InsertFunction as their
			// secondary template. They are then built as an ordinary set list with Filter turned
			// on.
			queryPlaceholder.DefaultTemplate = Pelvazo.Query.SystemResources.CustomSet;
			queryPlaceholder.SecondaryTemplate = Pelvazo.Query.SystemResources.InsertFunction;

			var queryPlaceholder1 = AddSetListQueryPlaceholder(queryPlaceholder, getSetListDataSource, getAddSet, getAddSets, InlineTemplateType.SetList);
			queryPlaceholder1.Filter = true;
			return queryPlaceholder1;
		}

		protected FormulaQueryPlaceholder AddFormulaQueryPlaceholder(QueryPlaceholder queryPlaceholder, FieldType fieldType, GetFormulaComponentDataSource getFormulaComponentDataSource)
		{
			// Only the secondary template is set here; any default template already on the
			// placeholder is kept.
			queryPlaceholder.SecondaryTemplate = Pelvazo.Query.SystemResources.InsertFunction;

			var result = new FormulaQueryPlaceholder(queryPlaceholder, fieldType, getFormulaComponentDataSource, InlineTemplateType.Formula);
			AddQueryPlaceholder(result, true);

			return result;
		}

		protected QueryPartQueryPlaceholder AddQueryPartQueryPlaceholder(QueryPlaceholder queryPlaceholder, FieldType field, GetQueryPart getQueryPart, AssignQueryPart assignQueryPart)
		{
			var result = new QueryPartQueryPlaceholder(queryPlaceholder, field, getQueryPart, assignQueryPart);
			AddQueryPlaceholder(result, true);
			return result;
		}

		protected override QueryModificationResult TypedDropOnBin(TypedQueryPlaceholder placeholder, IEnumerable<Guid> tabIds)
		{
			// For example, if the query had one parameterized template instance and the drop
			// removes it, had is true and has is false, so RebuildOptionItems becomes true. When
			// both are equal it is set to false, overwriting whatever the base call set.
			bool hadParameters = Query.FindParameterizedTemplateInstances().Any();
			var result = base.TypedDropOnBin(placeholder, tabIds);
			bool hasParameters = Query.FindParameterizedTemplateInstances().Any();

			// Rebuild option items if parameters have appeared or disappeared
			result.RebuildOptionItems = hadParameters != hasParameters;

			return result;
		}

		protected override bool IsSlicerPlaceholderHelper
		{
			get { return false; }
		}
	}
}
