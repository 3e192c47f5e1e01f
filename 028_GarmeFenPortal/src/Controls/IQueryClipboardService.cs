/*
 * Clipboard for query parts. CopyQueryParts takes parts together with their source MDX query,
 * Operation reports the current clipboard operation, and Clear resets it.
 */
using Pelvazo.Olap.Query;
using GarmeFen.Core.Resources;
using GarmeFen.Resources.Query.QueryBuilders;
using System.Collections.Generic;
using Pelvazo.Query.QueryParts;
using Pelvazo.Query;

namespace GarmeFen.Portal.Controls;

public interface IQueryClipboardService
{
	QueryClipboardOperation Operation { get; }
	void CopyQueryParts(IMdxQuery sourceQuery, IReadOnlyCollection<IQueryPart> queryParts);
	void Clear();
}
