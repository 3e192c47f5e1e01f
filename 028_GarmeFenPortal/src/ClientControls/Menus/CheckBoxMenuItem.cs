using System;
using GarmeFen.Core;
using Pelvazo.UI.OptionItems;

namespace GarmeFen.Portal.ClientControls.Menus
{
	/// <summary>
	/// A menu item with a check box (written from its callers: the simple slicer's check-box list sends
	/// one per slice, Value holding the slice's tuple key and Checked whether it is selected).
	/// </summary>
	[AllowLegacyDeserialization]
	[Serializable]
	public class CheckBoxMenuItem : PelvazoOptionItem
	{
		public bool Checked { get; set; }
	}
}
