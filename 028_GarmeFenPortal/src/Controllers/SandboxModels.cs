/*
 * Declares immutable records for expanding or collapsing a hierarchy member, ordering by a tuple
 * along an axis, and wrapping an array of cell set results.
 */
using System.Security.Principal;
using System.Web.Mvc;
using Pelvazo.Attributes;
using GarmeFen.Presentation.CellSets;
using Pelvazo.DependencyInjection;
using Pelvazo.Reflection;

namespace GarmeFen.Portal.Controllers;

[UsedInTypeScript]
public record ExpandCollapseRequest(string Hierarchy) {
	/// <summary>
	/// The constructor requires only Hierarchy, so these parts are set by initializer and stay null
	/// when omitted.
	/// </summary>
	public string ExpandMemberPart { get; init; }
	public string CollapseMemberPart { get; init; }
	public int? ExpandLNum { get; init; }
	public int? CollapseLNum { get; init; }
}

[UsedInTypeScript]
public record OrderByRequest(
	Axis Axis,
	string[] Tuple,
	bool Ascending);

[UsedInTypeScript]
public record CellSetResults(
	CellSetResult[] Results);
