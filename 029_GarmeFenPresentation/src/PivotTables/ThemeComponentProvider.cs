using System.Collections.Concurrent;
using GarmeFen.Resources.Themes;

namespace GarmeFen.Presentation.PivotTables
{
    /// <summary>
    /// Caches theme component values per key. The concurrent dictionary allows lookups from several
    /// threads.
    /// </summary>
    public class ThemeComponentProvider : IThemeComponentProvider
    {
        private IThemeManager _themeManager;
        private readonly ConcurrentDictionary<string, string> _componentValueCache;

        public ThemeComponentProvider(IThemeManager themeManager)
        {
            _themeManager = themeManager;
            _componentValueCache = new ConcurrentDictionary<string, string>();
        }

        /// <summary>The theme's value for a component value (a theme reference evaluated once per key, then cached).</summary>
        public string Get(string key) => _componentValueCache.GetOrAdd(key, _themeManager.EvaluateComponentValue);
    }
}
