/*
 * Internal shape of a cell set query request: the target resource id, a request id string and the
 * query.
 */
using System;
using GarmeFen.Presentation.CellSets;

namespace GarmeFen.Portal.Controllers;

internal interface IQueryRequest
{
	Guid ResourceId { get; }
	string RequestId { get; }
	CellSetQuery Query { get; }
}
