/*
 * Static front for a swappable page-key provider: each member forwards to whatever SetProvider
 * stored, and falls back when no provider is set.
 */
using Pelvazo.Web.Core.Resources;

namespace GarmeFen.Portal
{
	public static class PageKey
	{
		static IPageKeyProvider _provider;

		internal static string PageKeyHiddenFieldName { get { return "PageKeyHiddenField"; } }

		public static void SetProvider(IPageKeyProvider provider)
		{
			_provider = provider;
		}

		public static void ClearProvider()
		{
			_provider = null;
		}

		public static string Current
		{
			get
			{
				// With no provider, every read yields a fresh GUID, so two reads never match and
				// IsKnownPage returns false.
				return _provider?.Current ?? System.Guid.NewGuid().ToString();
			}
		}

		public static void MarkCurrentAsKnown()
		{
			_provider?.MarkCurrentAsKnown();
		}

		public static bool IsKnownPage(string pageKey)
		{
			return _provider?.IsKnownPage(pageKey) ?? false;
		}
	}
}
