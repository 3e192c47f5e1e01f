using System;
using System.Collections.Generic;
using System.Linq;

namespace GarmeFen.Core
{
    /// <summary>
    /// Themes laid over each other: a theme added later overrides the ones below it wherever it sets
    /// a non-empty value (as Theme.StackOnto does). Written from its users (ThemeManager, the view
    /// states' theme overrides, CellColorsFactory).
    /// </summary>
    public class ThemeStack : ITheme
    {
        private readonly List<ITheme> _themes = new List<ITheme>();

        public ThemeStack()
        {
        }

        public ThemeStack(IEnumerable<ITheme> themes)
        {
            _themes.AddRange(themes);
        }

        public void AddTheme(ITheme theme) => _themes.Add(theme);

        /// <summary>The top-most non-empty value, or null where no theme sets the component.</summary>
        public string this[Enum key]
        {
            get
            {
                for (int i = _themes.Count - 1; i >= 0; i--)
                {
                    var value = _themes[i][key];
                    if (!string.IsNullOrEmpty(value))
                        return value;
                }
                return null;
            }
        }

        public bool IsEmpty => _themes.All(t => t.IsEmpty);

        public string Hash() => string.Join("|", _themes.Select(t => t.Hash()));
    }
}
