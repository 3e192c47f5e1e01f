using System.Collections.Generic;
using Pelvazo.Query.CubeModel;

namespace GarmeFen.Resources.CellSets;

/// <summary>
/// <para>This class provides an implementation of
/// <see cref="IQueryMemberProperties"/> that returns the
/// <see cref="PivotTableDefinition.MemberProperties"/> of the
/// <see cref="CellSetResource.PivotTableAppearance"/>.</para>
/// </summary>
public class PivotTableQueryMemberProperties : IQueryMemberProperties {

	/// <summary>
	/// Must not be null, and its PivotTableAppearance must be set before MemberProperties is read;
	/// neither is checked.
	/// </summary>
	private CellSetResource resource;

	/// <summary>
	/// <para>Create a <see cref="PivotTableQueryMemberProperties"/> that provides the
	/// <see cref="PivotTableDefinition.MemberProperties"/> of the
	/// <see cref="CellSetResource.PivotTableAppearance"/> of the specified
	/// resource.</para>
	/// </summary>
	/// <param name="resource"><para>The resource whose
	/// <see cref="PivotTableDefinition.MemberProperties"/> are provided by this
	/// <see cref="PivotTableQueryMemberProperties"/>.</para></param>
	public PivotTableQueryMemberProperties(CellSetResource resource) {
		this.resource = resource;
	}

	public IEnumerable<IPelvazoMemberProperty> MemberProperties {
		// Follows the appearance current at each read, so a replaced appearance is picked up.
		get { return resource.PivotTableAppearance.MemberProperties; }
	}
}
