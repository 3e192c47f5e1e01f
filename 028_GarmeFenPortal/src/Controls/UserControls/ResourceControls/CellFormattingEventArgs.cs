/*
 * Event arguments for option items that also carry the client selections of a cell set.
 */
using Pelvazo.UI.OptionItems;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls;

public class CellFormattingEventArgs : OptionItemEventArgs
{
	public GarmeFen.Presentation.CellSets.ClientSelections ClientSelections
	{
		get;
		set;
	}
}
