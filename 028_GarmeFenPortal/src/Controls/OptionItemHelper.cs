/*
 * Splits long captions of default-size option items onto two lines at the space nearest the
 * middle, walking nested items down to the given depth.
 */
namespace GarmeFen.Portal.Controls;

using System.Collections.Generic;
using System.Linq;
using Pelvazo.Text;
using Pelvazo.UI.OptionItems;

public static class OptionItemHelper
{
	public static void WordWrapItems(IEnumerable<PelvazoOptionItemBase> items, int recurseDepth = 2) {
		foreach (var item in items) {
			if (item.Size == default(OptionItemSize) && item.Text.IsNotEmpty()
			                                           && item.Text.Length > 11 && item.Text.Contains(' ')) {
				item.Text = Wrap(item.Text);
			}

			if (recurseDepth > 0) {
				WordWrapItems(item.Items, recurseDepth - 1);
			}
		}
	}

	static string Wrap(string text) {
		var mid = text.Length/2;

		// Probes offsets 0, -1, 1, -2, 2 and so on around mid. For "Manage Resources" (length 16,
		// mid 8), it checks 8, 7, 9, then 6, finds the space and returns "Manage\nResources".
		for (var i = 0; i != mid; i = i >= 0 ? -i - 1 : -i) {
			var a = mid+i;

			if (text[a] == ' ') {

				return $"{text[..a]}\n{text[(a+1)..]}";
			}
		}

		return text;
	}
}
