using System.Collections.Generic;
using Pelvazo.CubeModel;

namespace GarmeFen.Resources.Slicers
{
	/// <summary>
	/// Sets a check-box slice group's selections as the simple slicer sends them back (written from its caller):
	/// the base state, and the slices toggled away from it.
	/// </summary>
	public static class CheckBoxSliceGroupSelections
	{
		public static void SetSelections(this CheckBoxSliceGroup group, bool baseSelectionState, IEnumerable<PelvazoTuple> toggledSlices)
		{
			group.BaseSelectionState = baseSelectionState;
			group.ToggledSlices = new HashSet<PelvazoTuple>(toggledSlices);
		}
	}
}
