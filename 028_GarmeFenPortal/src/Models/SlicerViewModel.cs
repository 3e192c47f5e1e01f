/*
 * Holds a read-only list of slice groups, which stays null until assigned.
 */
using System.Collections.Generic;
using System.Web;
using GarmeFen.Core;

namespace GarmeFen.Portal.Models
{
	public class SlicerViewModel
	{
		public IReadOnlyList<SliceGroupViewModel> SliceGroups;

		public SlicerViewModel()
		{
		}
	}
}
