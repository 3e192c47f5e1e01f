namespace GarmeFen.Portal.Controls;

using Pelvazo.Query.QueryParts;

/// <summary>A query placeholder for selecting a (drill through) set to use as an override.</summary>
public class DrillthroughOverrideSetQueryPlaceholder : SetListQueryPlaceholder
{
	/// <summary>Initializes a new instance of <see cref="DrillthroughOverrideSetQueryPlaceholder"/>.</summary>
	/// <param name="queryPlaceholder">The query placeholder.</param>
	/// <param name="getSetListDataSource">The function to get the set list data source.</param>
	/// <param name="getAddSet">The function to get the set to add.</param>
	/// <param name="getAddSets">The function to get the sets to add.</param>
	/// <param name="templates">The container to host select item templates.</param>
	public DrillthroughOverrideSetQueryPlaceholder(
		QueryPlaceholder queryPlaceholder,
		GetSetListDataSource getSetListDataSource,
		GetAddSet getAddSet,
		GetAddSets getAddSets,
		InlineTemplateType templates) :
		base(queryPlaceholder, getSetListDataSource, getAddSet, getAddSets, templates)
	{
	}

	/// <summary>Gets the field type.</summary>
	public override FieldType FieldType => FieldType.Set;
}
