using System.Text.RegularExpressions;

namespace Pelvazo.Text
{
    /// <summary>
    /// Regular expressions shared by text parsers (030's theme Adjustment strips whitespace from colour values with
    /// WhitespaceChars before matching them).
    /// </summary>
    public static class RegexCommon
    {
        /// <summary>Every whitespace character; Replace with an empty string removes them all.</summary>
        public static readonly Regex WhitespaceChars = new Regex(@"\s", RegexOptions.Compiled);
    }
}
