/*
 * Carries a drop's source and target client IDs and its drag info string, which ResourceIds reads
 * as comma-separated GUIDs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;

namespace GarmeFen.Portal.Controls
{
	public class DropEventArgs : EventArgs
	{
		public DropEventArgs(string dragSourceClientId, string dropTargetClientId, string dragInfo)
		{
			DragSourceClientId = dragSourceClientId;
			DropTargetClientId = dropTargetClientId;
			DragInfo = dragInfo;
		}

		public string DragSourceClientId { get; set; }
		public string DropTargetClientId { get; set; }
		public string DragInfo { get; set; }

		public IEnumerable<Guid> ResourceIds
		{
			// For example, "g1,g2" yields two Guids. Each part must parse as a Guid or the
			// constructor throws, and parsing repeats on every enumeration.
			get { return DragInfo.Split(',').Select(id => new Guid(id)); }
		}
	}
}
