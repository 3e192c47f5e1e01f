namespace Pelvazo.Text
{
    /// <summary>The pair of characters that <see cref="StringExtensions.SurroundWith(string, SurroundType)"/> puts around a text.</summary>
    public enum SurroundType
    {
        /// <summary>( and )</summary>
        Parentheses,
        /// <summary>[ and ]</summary>
        SquareBrace,
        /// <summary>{ and }</summary>
        CurlyBracket,
        /// <summary>{ and }, as around a GUID.</summary>
        Pair,
        /// <summary>" and "</summary>
        Quotes,
        /// <summary>" and "</summary>
        DoubleQuotes,
        /// <summary>' and '</summary>
        Single,
    }
}
