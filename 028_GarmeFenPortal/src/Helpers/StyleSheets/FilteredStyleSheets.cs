/*
 * Base for stylesheet sets defined by exclusion. Every sheet whose id contains any substring from
 * the subclass's Blacklist is dropped, and the sorter orders the rest. Enumeration and Hash both
 * use the same ordered list, so the hash matches what enumeration yields, but each call filters
 * and sorts again.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using Pelvazo.Web.Core.StyleSheets;

namespace GarmeFen.Portal.Helpers.StyleSheets
{
	public abstract class FilteredStyleSheets : IEnumerable<IStyleSheet>
	{
		private readonly AllStyleSheets allStyleSheets;
		private readonly IStyleSheetSorter styleSheetSorter;
		protected abstract IEnumerable<string> Blacklist { get; }


		protected FilteredStyleSheets(AllStyleSheets allStyleSheets, IStyleSheetSorter styleSheetSorter)
		{
			this.allStyleSheets = allStyleSheets;
			this.styleSheetSorter = styleSheetSorter;
		}


		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		public IEnumerator<IStyleSheet> GetEnumerator()
		{
			return OrderedStylesheets.GetEnumerator();
		}

		private List<IStyleSheet> OrderedStylesheets
		{
			get { return styleSheetSorter.Order(FilteredStylesheets).ToList(); }
		}

		private IEnumerable<IStyleSheet> FilteredStylesheets
		{
			get
			{
				return
					allStyleSheets.Where(
						stylesheet => Blacklist.None(b => stylesheet.Id.Contains(b)));
			}
		}

		public string Hash()
		{
			return StyleSheet.Hash(OrderedStylesheets);
		}
	}
}
