using System;

namespace Pelvazo.DataSource.Api.Common.Schema
{
    /// <summary>
    /// The encoded form of a named table id: schema and table joined by "_@_", with each "@" inside
    /// a part doubled, so "dbo" and "Orders" give "dbo_@_Orders" and a part holding "@" reads back
    /// unchanged.
    /// </summary>
    internal static class TableIdEncoding
    {
        private const string EscapeCharacter = "@";
        private const string SchemaTableDelimiter = "_@_";

        public static string Encode(string schema, string table) => Escape(schema) + SchemaTableDelimiter + Escape(table);

        /// <summary>
        /// Expects exactly one delimiter; any other count throws NamedTableIdInvalidEncodedIdException.
        /// </summary>
        public static (string Schema, string Table) Decode(string encodedId)
        {
            if (encodedId == null)
                throw new ArgumentNullException(nameof(encodedId));

            var components = encodedId.Split(new[] { SchemaTableDelimiter }, StringSplitOptions.None);

            if (components.Length != 2)
                throw new NamedTableIdInvalidEncodedIdException();

            return (Unescape(components[0]), Unescape(components[1]));
        }

        private static string Escape(string part) => part.Replace(EscapeCharacter, EscapeCharacter + EscapeCharacter);

        private static string Unescape(string part) => part.Replace(EscapeCharacter + EscapeCharacter, EscapeCharacter);
    }
}
