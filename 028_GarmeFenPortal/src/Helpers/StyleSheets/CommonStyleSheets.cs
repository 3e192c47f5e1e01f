/*
 * Yields the common stylesheets: the output of every injected builder, plus the assembly sheets
 * that pass a prefix whitelist and a substring blacklist, all ordered by the sorter. Nothing is
 * cached, so each enumeration rebuilds the builder sheets and filters again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Attributes;
using GarmeFen.Portal.Helpers.StyleSheets;
using Pelvazo.Collections;
using Pelvazo.Web.Core.StyleSheets;

namespace GarmeFen.Portal.Helpers.StyleSheets
{
	public class CommonStyleSheets : ICommonStyleSheets
	{
		private readonly IAllAssemblyStyleSheets allAssemblyStyleSheets;
		private readonly IEnumerable<IStyleSheetBuilder> styleSheetBuilders;
		private readonly IStyleSheetSorter styleSheetSorter;
		private readonly string[] _blackList;

		public CommonStyleSheets(IAllAssemblyStyleSheets assemblyStyleSheets, IEnumerable<IStyleSheetBuilder> styleSheetBuilders, IStyleSheetSorter styleSheetSorter)
		{
			allAssemblyStyleSheets = assemblyStyleSheets;
			this.styleSheetBuilders = styleSheetBuilders;
			this.styleSheetSorter = styleSheetSorter;

			_blackList = new[]
			{
				".External.",
				".Print.",
				".Legacy.",
				".Desktop.",
			};
		}

		[MustDisposeResource]
		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		[MustDisposeResource]
		public IEnumerator<IStyleSheet> GetEnumerator()
		{
			// Builder output skips both filters; only the assembly sheets are filtered.
			return styleSheetSorter.Order(
					styleSheetBuilders.Select(b => b.Build())
						.Concat(allAssemblyStyleSheets.Where(s => InWhiteList(s) && NotInBlackList(s))))
				.GetEnumerator();
		}

		private static bool InWhiteList(IStyleSheet s)
		{
			// Passes ids that start with the core prefix, compared ordinally, or that exactly
			// equal the portal Common sheet's id with its extension removed.
			return s.Id.StartsWith("Pelvazo.Web.Core.", StringComparison.Ordinal) || s.Id == EmbeddedStyleSheet.RemoveExtension("GarmeFen.Portal.Styles.Common.less");
		}

		private bool NotInBlackList(IStyleSheet s)
		{
			return _blackList.None(b => s.Id.Contains(b));
		}
	}
}
