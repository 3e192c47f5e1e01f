using System;

namespace GarmeFen.Core
{
    /// <summary>
    /// A set of theme component values by component key. Written from its implementers (030's
    /// Theme, ThemeReference, ThemeStack) and its readers (ThemeManager, CellColorsFactory).
    /// </summary>
    public interface ITheme
    {
        /// <summary>The component's raw value; null or empty where the theme doesn't set it.</summary>
        string this[Enum key] { get; }

        bool IsEmpty { get; }

        string Hash();
    }
}
