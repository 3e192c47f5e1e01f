/*
 * Applies a drop, or a paste of a read-only list of query parts, and reports a
 * QueryModificationResult.
 */
using System.Collections.Generic;
using Pelvazo.Attributes;
using Pelvazo.Query.QueryParts;

namespace GarmeFen.Portal.Controls.QueryDesigners.QueryPlaceholders.QueryPlaceholderHelpers.Handlers
{
	public interface IDropHandler
	{
		[CanBeNull]
		QueryModificationResult HandleDrop();
		QueryModificationResult HandlePaste(IReadOnlyList<IQueryPart> queryParts);
	}
}
