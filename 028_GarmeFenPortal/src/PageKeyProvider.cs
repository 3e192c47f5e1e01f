/*
 * Resolves one page key per request and tracks which keys a session has seen. Current caches the
 * key in the request context's Items, taking it from a posted hidden field, then from a
 * JSON-encoded query value, then from a pageKey form or query value, and otherwise creating a new
 * GUID. MarkCurrentAsKnown adds that key to a HashSet kept in session, and IsKnownPage checks that
 * set. Each context access goes through GetFromRequestContextSafe, so with no available context
 * the reads give null and the writes are skipped.
 */
using System.Collections.Generic;
using System.Web;
using Autofac.AttributeExtensions;
using Serilog;
using GarmeFen.Portal;
using Pelvazo.JsonSerialization;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Resources;

namespace GarmeFen.Portal
{
	[SingleInstance(As = new[] { typeof(IPageKeyProvider) })]
	public class PageKeyProvider : IPageKeyProvider
    {
        private readonly IRequestContext _requestContext;

        const string KnownPageKeysKey = "KnownPageKeys";

        public PageKeyProvider(IRequestContext requestContext)
        {
            _requestContext = requestContext;
        }
		public string Current
		{
			get
			{
				InitializePageKey();
				// When the context is unavailable, the setter drops the key and the getter stays
				// null, so each call returns a different GUID.
				return PageKeyForCurrentRequest ?? System.Guid.NewGuid().ToString();
			}
		}

		private void InitializePageKey()
		{
			if (PageKeyForCurrentRequest == null)
			{
				// The order sets precedence: a posted hidden field wins over the query string,
				// which wins over the plain pageKey value.
				var key = PageKeyFromPostBacks ?? PageKeyFromWebMethodCalls ?? PageKeyFromMvcService;
				if (key != null)
				{
					PageKeyForCurrentRequest = key;
					return;
				}

				var pageKey = System.Guid.NewGuid().ToString();
				Log.Verbose("New page key created: {PageKey}", pageKey);
				PageKeyForCurrentRequest = pageKey;
			}
		}

		private string PageKeyForCurrentRequest
		{
			get
			{
				return GetFromRequestContextSafe(c => c.Items[PageKey.PageKeyHiddenFieldName] as string);
			}
			set
			{
				var items = GetFromRequestContextSafe(c => c.Items);
				if (items != null)
					items[PageKey.PageKeyHiddenFieldName] = value;
			}
		}
		private string PageKeyFromPostBacks
		{
			get
			{
				return GetFromRequestContextSafe(c => c.Request.Form[PageKey.PageKeyHiddenFieldName]);
			}
		}
		private string PageKeyFromWebMethodCalls
		{
			get
			{
				var request = GetFromRequestContextSafe(c => c.Request);

                if (request == null)
                    return null;

				var pageKey = request.QueryString[PageKey.PageKeyHiddenFieldName];
				if (pageKey == null)
				{
					// Falls back to parsing the raw URL from its last '?', so a key in the URL's
					// query text is still found when QueryString does not hold it.
					var url = request.RawUrl;
					var index = url.LastIndexOf("?", System.StringComparison.OrdinalIgnoreCase);
					if (index > -1)
					{
						pageKey = HttpUtility.ParseQueryString(url.Substring(index))[PageKey.PageKeyHiddenFieldName];
					}
				}
				// The raw value is decoded as client JSON into a string, so a quoted value such as
				// "abc" becomes abc.
				return pageKey == null ? null : pageKey.PelvazoFromClientJson<string>();
			}
		}

		private string PageKeyFromMvcService
		{
			get
			{
				return GetFromRequestContextSafe(c => c.Request.Form["pageKey"] ?? c.Request.QueryString["pageKey"]);
			}
		}

		public void MarkCurrentAsKnown()
		{
			KnownPageKeys?.Add(Current);
		}

		public bool IsKnownPage(string pageKey)
		{
			return KnownPageKeys?.Contains(pageKey) ?? false;
		}

		private HashSet<string> KnownPageKeys
		{
			get
			{
				var session = GetFromRequestContextSafe(c => c.Session);
				if (session == null)
					return null;

				HashSet<string> pageKeys = session[KnownPageKeysKey] as HashSet<string>;
				if (pageKeys == null)
				{
					// Created lazily and stored in session, so later requests in the same session
					// share the same set.
					session[KnownPageKeysKey] = pageKeys = new HashSet<string>();
				}
				return pageKeys;
			}
		}

		T GetFromRequestContextSafe<T>(System.Func<IRequestContext, T> getValue)
		{
			// The conditional operator binds looser than ??, so a null context counts as
			// unavailable, and the result is default(T) without calling getValue.
			return _requestContext?.IsAvailable ?? false ? getValue(_requestContext) : default(T);
		}
	}

}
