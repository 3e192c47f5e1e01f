using System;

namespace Pelvazo.Text
{
    /// <summary>Escaping of characters inside a text: by doubling them or by putting an escape before them.</summary>
    public static class StringEscapeExtensions
    {
        private const string DefaultDoubledCharacter = "'";

        /// <summary>Doubles each occurrence of <paramref name="character"/> (a single quote when none is given), as SQL literals need.</summary>
        public static string EscapeByDoubling(this string value, string character = DefaultDoubledCharacter)
        {
            if (value == null) return null;
            if (string.IsNullOrEmpty(character)) return value;
            return value.Replace(character, character + character);
        }

        public static string EscapeByDoubling(this string value, char character)
            => value.EscapeByDoubling(character.ToString());

        /// <summary>Reverses <see cref="EscapeByDoubling(string, string)"/>.</summary>
        public static string UnescapeByDoubling(this string value, string character = DefaultDoubledCharacter)
        {
            if (value == null) return null;
            if (string.IsNullOrEmpty(character)) return value;
            return value.Replace(character + character, character);
        }

        public static string UnescapeByDoubling(this string value, char character)
            => value.UnescapeByDoubling(character.ToString());

        /// <summary>Escapes <paramref name="character"/> by doubling and puts it before and after the text: O'Neil gives 'O''Neil'.</summary>
        public static string WrapWithEscapingByDoubling(this string value, string character = DefaultDoubledCharacter)
            => character + value.EscapeByDoubling(character) + character;

        /// <summary>Puts <paramref name="escape"/> before each occurrence of <paramref name="target"/>.</summary>
        public static string EscapeBy(this string value, string target, string escape)
        {
            if (value == null) return null;
            if (string.IsNullOrEmpty(target)) return value;
            return value.Replace(target, escape + target);
        }

        /// <summary>Puts a backslash before each occurrence of <paramref name="target"/>.</summary>
        public static string EscapeByBackslash(this string value, string target)
            => value.EscapeBy(target, "\\");
    }
}
