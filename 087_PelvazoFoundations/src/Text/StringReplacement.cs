namespace Pelvazo.Text
{
    /// <summary>One replacement of a text by another, as applied by <see cref="StringExtensions.Replace(string, System.Collections.Generic.IEnumerable{StringReplacement})"/>.</summary>
    public sealed class StringReplacement
    {
        public StringReplacement(string from, string to)
        {
            From = from;
            To = to;
        }

        public string From { get; }

        public string To { get; }
    }
}
