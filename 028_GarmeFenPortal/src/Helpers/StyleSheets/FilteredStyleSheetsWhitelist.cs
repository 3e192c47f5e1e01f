/*
 * Base for stylesheet sets defined by inclusion: the subclass's IsInWhitelist picks sheets from
 * the full set, and the sorter orders them. Both enumeration and Hash use that ordered list, so
 * the hash always matches the enumerated sheets.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Attributes;
using Pelvazo.Web.Core.StyleSheets;

namespace GarmeFen.Portal.Helpers.StyleSheets
{
	public abstract class FilteredStyleSheetsWhitelist : IEnumerable<IStyleSheet>
	{
		private readonly AllStyleSheets allStyleSheets;
		private readonly IStyleSheetSorter styleSheetSorter;

		[MustDisposeResource]
		public IEnumerator<IStyleSheet> GetEnumerator()
		{
			return OrderedStyleSheets.GetEnumerator();
		}

		[MustDisposeResource]
		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		public string Hash()
		{
			return StyleSheet.Hash(OrderedStyleSheets);
		}

		private IReadOnlyList<IStyleSheet> OrderedStyleSheets
		{
			// Rebuilt on every access; the list is materialised so the sorted sequence is
			// evaluated once per enumeration or hash.
			get { return styleSheetSorter.Order(UnorderedStyleSheets).ToList(); }
		}

		private IEnumerable<IStyleSheet> UnorderedStyleSheets
		{
			get
			{
				return allStyleSheets.Where(IsInWhitelist);
			}
		}

		protected FilteredStyleSheetsWhitelist(AllStyleSheets allStyleSheets, IStyleSheetSorter styleSheetSorter)
		{
			this.allStyleSheets = allStyleSheets;

			this.styleSheetSorter = styleSheetSorter;
		}

		protected abstract bool IsInWhitelist(IStyleSheet styleSheet);
	}
}
