/*
 * Holds two UI toggles for a resource control, round-tripped as JSON between the state pocket and
 * the browser.
 */
using System;
using GarmeFen.Core;

namespace GarmeFen.Portal.Controls
{
	[Serializable]
	[AllowLegacyDeserialization]
	public class ControlElementStates
	{
		public bool DesignPlaceholdersVisible { get; set; }
		public bool ShowPlaceholdersOnDimensionTreeVisible { get; set; } = true;
	}
}
