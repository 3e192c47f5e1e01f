/*
 * Keeps per-page groups of stylesheets in the session under the key StyleSheetLinks plus the page
 * key, so each session and page has its own dictionary of named groups. Every accessor creates and
 * stores an empty dictionary when none is present. Register replaces a group's sheets, Update
 * appends only new ones, and the Clear methods and hash lookup act on a group's cached hash.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web;
using Pelvazo.Collections;
using Pelvazo.Web.Core.StyleSheets;

namespace GarmeFen.Portal.Helpers.StyleSheets
{
	public static class StylesheetSessionHelper
	{
		public static IReadOnlyDictionary<string, StylesheetGroup> GetStylesheetGroups(HttpContext context, string pageKey)
		{
			return InnerGetStylesheetGroups(context, pageKey);
		}

		private static Dictionary<string, StylesheetGroup> InnerGetStylesheetGroups(HttpContext context, string pageKey)
		{
			string key = "StyleSheetLinks" + pageKey;

			var stylesheetGroups = context.Session[key] as Dictionary<string, StylesheetGroup>;
			if (stylesheetGroups == null)
			{
				stylesheetGroups = new Dictionary<string, StylesheetGroup>();
				context.Session[key] = stylesheetGroups;
			}
			return stylesheetGroups;
		}

		public static void ClearStylesheetGroups(HttpContext context, string pageKey)
		{
			GetStylesheetGroups(context, pageKey).ForEach((g) => g.Value.ClearHash());
		}

		public static void ClearStylesheetGroups(HttpContext context, string groupName, string pageKey)
		{
			// The dictionary indexer throws KeyNotFoundException when no group was registered
			// under that name; the hash lookup below behaves the same.
			GetStylesheetGroups(context, pageKey)[groupName].ClearHash();
		}

		public static string GetStylesheetGroupHash(HttpContext context, string groupName, string pageKey)
		{
			return GetStylesheetGroups(context, pageKey)[groupName].CssHash;
		}

		/// <summary>
		/// Only adds stylesheets that haven't been added yet. If any are already added, it doesn't remove the existing stylesheet.
		/// These <see cref="IStyleSheet"/>'s are bundled and compiled during the end of the request.
		/// </summary>
		public static void UpdateStylesheetLink(HttpContext context, string groupName, string pageKey, IEnumerable<IStyleSheet> styleSheets)
		{
			// Materialised once so the input is not enumerated again by Register and by the filter
			// below.
			var stylesheets = styleSheets as IStyleSheet[] ?? styleSheets.ToArray();
			IReadOnlyDictionary<string, StylesheetGroup> stylesheetGroups = GetStylesheetGroups(context, pageKey);
			if (!stylesheetGroups.ContainsKey(groupName))
			{
				// A new group receives every sheet here, so the filter below finds them all
				// present and adds nothing twice.
				RegisterStylesheetLink(context, groupName, pageKey, stylesheets);
			}

			StylesheetGroup group = stylesheetGroups[groupName];
			IEnumerable<IStyleSheet> newSheets = stylesheets.Where(newSheet => !group.StyleSheets.Contains(newSheet));
			group.StyleSheets.AddRange(newSheets);
		}

		/// <summary>
		/// These <see cref="IStyleSheet"/>'s are bundled and compiled during the end of the request.
		/// </summary>
		public static void RegisterStylesheetLink(HttpContext context, string groupName, string pageKey, IEnumerable<IStyleSheet> styleSheets)
		{
			var stylesheetGroups = InnerGetStylesheetGroups(context, pageKey);

			StylesheetGroup styleSheetGroup = stylesheetGroups.Get(groupName);
			if (styleSheetGroup == null)
			{
				styleSheetGroup = new StylesheetGroup();
				stylesheetGroups[groupName] = styleSheetGroup;
			}

			// Clearing first makes this a replacement rather than an append.
			styleSheetGroup.StyleSheets.Clear();
			styleSheetGroup.StyleSheets.AddRange(styleSheets);
		}

	}
}
