/*
 * A query placeholder whose query part is reached through two delegates given at construction, a
 * getter and an assigner, and both must be static methods. The getter supplies GetTabQueryParts by
 * reading from the helper's DisplayQuery. The secondary template decides whether the tab menu
 * offers full editing or only removal, and the placeholder control is always made non-resizable.
 */
using System;
using System.Collections.Generic;
using GarmeFen.Portal.Controls.QueryDesigners.QueryPlaceholders.ContextMenus;
using Pelvazo.Collections;
using Pelvazo.Query;
using Pelvazo.Query.QueryParts;

namespace GarmeFen.Portal.Controls
{
	[Serializable]
	public class QueryPartQueryPlaceholder : TypedQueryPlaceholder
	{
		// Fields
		private FieldType _fieldType;
		private GetQueryPart _GetQueryPart;
		private AssignQueryPart _AssignQueryPart;

		// Properties
		public override FieldType FieldType => _fieldType;

		public GetQueryPart GetQueryPart => _GetQueryPart;

		public AssignQueryPart AssignQueryPart => _AssignQueryPart;

		public QueryPartQueryPlaceholder(QueryPlaceholder queryPlaceholder
			, FieldType fieldType, GetQueryPart getQueryPart, AssignQueryPart assignQueryPart)
			: base(queryPlaceholder, InlineTemplateType.None)
		{
			// check delegates
			if (getQueryPart.Target != null) { throw new ArgumentException("Delegate function must be static.", nameof(getQueryPart)); }
			if (assignQueryPart.Target != null) { throw new ArgumentException("Delegate function must be static.", nameof(assignQueryPart)); }

			// set stuff
			_fieldType = fieldType;
			_GetQueryPart = getQueryPart;
			_AssignQueryPart = assignQueryPart;
		}

		public override IPlaceholderTabContext GetTabContextForPlaceholder(PlaceholderHelper placeholderHelper, TabMenuItemsArgs request)
		{
			// Only the InsertFunction secondary template gets the full query context. Any other
			// value, including none, limits the tab menu to removing the placeholder.
			if (SecondaryTemplate == SystemResources.InsertFunction)
			{
				return new QueryPlaceholderTabContext(request, placeholderHelper);
			}
			return new RemoveOnlyPlaceholderTabContext(request);
		}

		public override IEnumerable<IQueryPart> GetTabQueryParts(PlaceholderHelper helper)
			=> GetQueryPart(helper, helper.DisplayQuery)
				.Maybe()
				.Where(queryPart => !(queryPart is QueryPartWrapper));

		public override void UpdatePlaceholderControl(QueryPlaceholder queryPlaceholder, string statePocketKey, int size)
		{
			base.UpdatePlaceholderControl(queryPlaceholder, statePocketKey, size);
			// This is set after the base call so the final value is false whatever the base update
			// assigned.
			queryPlaceholder.Resizable = false;
		}
	}
}
