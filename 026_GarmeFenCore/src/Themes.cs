// Themes as the portal reads them (written from their callers in 028 and 030: Theme, ThemeReference, ThemeManager,
// branding, dashboard cell overrides and print contexts): a theme answers a component's value by its key; a stack of
// themes answers from the last theme added that sets the component, so later themes override earlier ones.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GarmeFen.Core
{
	public interface ITheme
	{
		/// <summary>The component's value, or null when the theme does not set it.</summary>
		string this[Enum key] { get; }

		bool IsEmpty { get; }

		string Hash();
	}

	/// <summary>A theme that sets no component.</summary>
	[Serializable]
	public class EmptyTheme : ITheme
	{
		public string this[Enum key] => null;

		public bool IsEmpty => true;

		public string Hash() => string.Empty;
	}

	[Serializable]
	public class ThemeStack : ITheme
	{
		private readonly List<ITheme> _themes = new List<ITheme>();

		public ThemeStack()
		{
		}

		public ThemeStack(IEnumerable<ITheme> themes)
		{
			foreach (var theme in themes)
			{
				AddTheme(theme);
			}
		}

		/// <summary>Puts the theme on top: its components win over those of the themes added before.</summary>
		public void AddTheme(ITheme theme)
		{
			_themes.Add(theme);
		}

		public string this[Enum key]
		{
			get
			{
				for (int i = _themes.Count - 1; i >= 0; i--)
				{
					var value = _themes[i][key];
					if (!string.IsNullOrEmpty(value))
					{
						return value;
					}
				}
				return null;
			}
		}

		public bool IsEmpty => _themes.All(t => t.IsEmpty);

		public string Hash() => string.Join(string.Empty, _themes.Select(t => t.Hash()));
	}
}
