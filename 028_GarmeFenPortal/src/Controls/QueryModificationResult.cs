/*
 * Carries the outcome of a query change as values a caller reads afterwards: new tabs,
 * placeholders to repopulate, removals, insert position, messages and menu or rename requests. The
 * move-result constructor fills the tabs and insert index from a QueryPartMoveResult.
 */
using System;
using System.Collections.Generic;
using Pelvazo.Collections;
using Pelvazo.Query.QueryParts;

namespace GarmeFen.Portal.Controls
{
	public class QueryModificationResult
	{
		public IList<IQueryPart> NewTabs { get; } = new List<IQueryPart>();

		public IList<Guid> RepopulatePlaceholders { get; private set; } = new List<Guid>();

		public QueryModificationResult() { }

		public QueryModificationResult(QueryPartMoveResult moveResult, bool wasCopy = false) : this()
		{
			this.NewTabs.AddRange(moveResult.InsertedParts);
			// A copy keeps its source, so source tabs are removed only when the move removed them
			// and it was not a copy.
			this.RemoveSourceTabs = moveResult.RemovedSource && !wasCopy;
			this.InsertIndex = moveResult.InsertIndex;
		}

		public bool RemoveSourceTabs { get; set; }

		public bool OpenContextMenu { get; set; }

		public TypedTemplateInstance NewTemplateInstance { get; set; }

		public string TemplateInstanceMessage { get; set; }

		public bool RemovedTemplateInstance { get; set; }

		public int? InsertIndex { get; set; }

		public string ErrorMessage { get; set; }

		public bool RenameTargetTab { get; set; }

		public bool RebuildOptionItems { get; set; }

		public bool SuppressUnsavedChanges { get; set; }
	}
}
