/*
 * Wraps a stylesheet compiler with a cache. The sheets are listed once, and a key is built from
 * their combined hash and the current user agent. A cached CSS string under that key is returned
 * if present; otherwise the wrapped compiler runs and its output is stored with the caller's
 * expiry type.
 */
using System.Linq;
using Autofac.AttributeExtensions;
using Serilog;
using GarmeFen.Portal.Helpers.Compatibility;
using Pelvazo.Caching;
using Pelvazo.Logging;
using Pelvazo.Web.Core.StyleSheets;

namespace GarmeFen.Portal.Helpers.StyleSheets
{
	[SingleInstance(As = new[] { typeof(ICachingStyleSheetCompiler) })]
	public class CachingStyleSheetCompiler : ICachingStyleSheetCompiler
	{
		private readonly IStyleSheetCompiler decorated;
		private readonly IThemingCache themingCache;
		private readonly ILogger logger;

		public CachingStyleSheetCompiler(IStyleSheetCompiler decorated, IThemingCache themingCache, ILogger logger)
		{
			this.decorated = decorated;
			this.themingCache = themingCache;
			this.logger = logger;
		}

		public string CachedOrCompileToCss(System.Collections.Generic.IEnumerable<IStyleSheet> styleSheets, CacheExpireType cacheExpireType)
		{
			var stylesheetsList = styleSheets.ToList();
			var userAgent = UserAgent.Current;
			// The user agent is part of the key, so the same set of sheets is compiled and cached
			// separately for each user agent.
			var cacheKey = $"CompiledStyleSheet-{StyleSheet.Hash(stylesheetsList)}{userAgent}";

			using (logger.ForScopeContext("CacheKey", cacheKey).Scope())
			{
				// The `as` cast treats a missing entry and a non-string entry the same way: both
				// fall through to a fresh compile.
				string cachedCompiledSheet = themingCache[cacheKey] as string;
				if (cachedCompiledSheet != null)
				{
					logger.ForContext("@Stylesheets", stylesheetsList.Select((IStyleSheet ss) => ss.Id))
						.Debug("Using {StyleSheetCount} cached stylesheets for {UserAgent}", stylesheetsList.Count(), userAgent);
					return cachedCompiledSheet;
				}

				var compiled = decorated.CompileToCss(stylesheetsList);
				themingCache.Insert(cacheKey, compiled, cacheExpireType);
				return compiled;
			}
		}
	}
}
