/*
 * Offers a fixed set of to-date total functions, each known by a short id and tied to a system
 * resource GUID. AvailableFunctions loads each resource as an ExpressionTemplate to get its
 * caption and description. CreateTemplateInstance maps a query function's id to its GUID and
 * creates a template instance from it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources;
using Pelvazo.Query;
using Pelvazo.Query.QueryParts;

namespace GarmeFen.Presentation.CellSets;

/// <summary>
/// Registered as a single shared instance, exposed only as ISimpleCellSetFunctions.
/// </summary>
[SingleInstance(As = new[] { typeof(ISimpleCellSetFunctions) })]
public class SimpleCellSetFunctions : ISimpleCellSetFunctions {
	private readonly ISystemResourceProvider resourceProvider;

	// Order here sets the order of AvailableFunctions. Ids are matched case-sensitively against
	// QueryFunction.Id.
	static readonly (string Id, Guid Guid)[] SupportedFunctions = {
		("MTD", SystemResources.MonthToDateTotal),
		("QTD", SystemResources.QuarterToDateTotal),
		("WTD", SystemResources.WeekToDateTotal),
		("YTD", SystemResources.YearToDateTotal),
		("TTD", SystemResources.TotalToDateTotal)
	};

	public SimpleCellSetFunctions(ISystemResourceProvider resourceProvider) => this.resourceProvider = resourceProvider;

	public IReadOnlyCollection<CellSetFunction> AvailableFunctions() =>
		SupportedFunctions.Select(f => (f.Id, (ExpressionTemplate)resourceProvider.GetResource(f.Guid)))
			.Select(f => FunctionInfo(f.Id, f.Item2))
			.ToList();

	private static CellSetFunction FunctionInfo(string id, ExpressionTemplate function) => 
		new(id, function.Name.Value, function.Description.Value);

	public TypedTemplateInstance CreateTemplateInstance(QueryFunction function) {
		var supported = SupportedFunctions.FirstOrDefault(f => f.Id == function.Id);
		// An unknown id makes FirstOrDefault return the default tuple, whose Guid is Guid.Empty,
		// so "DTD" yields null.
		if (supported.Guid == Guid.Empty) return null;

		var instance = TemplateInstanceCreation.CreateTemplateInstance(supported.Guid);
		// A non-empty Guid on the query function replaces the new instance's Guid. An empty Guid
		// keeps the one it was created with.
		if (function.Guid != Guid.Empty) instance.Guid = function.Guid;

		return instance;
	}
}
