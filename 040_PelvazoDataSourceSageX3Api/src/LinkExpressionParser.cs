/*
 * Splits a semicolon-separated link expression and classifies each piece in a fixed order. A piece
 * can be a skipped visibility restriction, an offset from an indexed column, an indexed column, a
 * column with a fixed index, a plain column, or a literal. Column forms yield a component only
 * when the name is among the foreign key table fields, and anything unrecognised becomes null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Pelvazo.Collections;

namespace Pelvazo.DataSource.SageX3.Api
{
    public partial class LinkExpressionParser 
        : ILinkExpressionParser
    {
        /// <summary>
        /// Matches text ending in a number in parentheses. Because .+ is greedy, A(1)(2) gives
        /// column A(1) and number 2.
        /// </summary>
        private static readonly Regex IsFixedIndexPattern = new Regex("(.+)\\((\\d+)\\)$", RegexOptions.Compiled);

        public IEnumerable<ILinkExpressionComponent> Parse(string linkExpressionText, IEnumerable<DomainColumnName> foreignKeyTableFields)
        {
            // A null text throws at Split, and an empty text still yields one empty component.
            string[] splitComponents = linkExpressionText.Split(';');
            // Select defers ParseComponent calls until enumeration. Each call also receives the
            // whole split array, which the indice+ branch passes on, and the null results go
            // through NotNull.
            return splitComponents.Select(c => ParseComponent(c, foreignKeyTableFields, splitComponents)).NotNull();
        }

        private static ILinkExpressionComponent ParseComponent(string componentText, IEnumerable<DomainColumnName> foreignKeyTableFields, IEnumerable<string> allComponents)
        {
            if (componentText.StartsWith("[V]", StringComparison.Ordinal))
            {
                // Restricción de visibilidad, no tiene sentido en nuestra aplicación.
                return null;
            }

            var firstGuess = new DomainColumnName(componentText);
            // The text after the first plus sign is the offset, so indice+3 gives 3. int.Parse
            // runs only once a linking column is found, so a non-numeric offset throws
            // FormatException only then; otherwise the result is null.
            if (componentText.StartsWith("indice+", StringComparison.Ordinal))
            {
                var offset = componentText.Substring(componentText.IndexOf("+", StringComparison.Ordinal) + 1);
                var linkingColumn = FindFirstColumnComponent(foreignKeyTableFields, allComponents);
                if (linkingColumn != null)
                {
                    return new IndexedLiteralValueLinkExpressionComponent(int.Parse(offset, System.Globalization.CultureInfo.InvariantCulture), linkingColumn);
                }
            }
            else if (componentText.EndsWith("(indice)", StringComparison.Ordinal))
            {
                DomainColumnName columnName = ParseIndexedColumn(componentText);
                if (foreignKeyTableFields.Contains(columnName))
                {
                    return new IndexedColumnLinkExpressionComponent(columnName);
                }
            }
            else if (IsFixedIndexPattern.Match(componentText) is { Success: true } match)
            {
                DomainColumnName columnName = new DomainColumnName(match.Groups[1].Captures[0].Value);
                if (foreignKeyTableFields.Contains(columnName) &&
                    uint.TryParse(match.Groups[2].Captures[0].Value, out uint indexNumber))
                {
                    return new FixedIndexColumnLinkExpressionComponent(columnName, indexNumber);
                }
            }
            else
            {
                // Field names are checked before literals, so a field whose name is all digits
                // becomes a column rather than a number.
                if (foreignKeyTableFields.Contains(firstGuess))
                {
                    return new ColumnLinkExpressionComponent(firstGuess);
                }
                else if (componentText == "\"\"")
                {
                    // Literal vacío
                    return new LiteralValueLinkExpressionComponent(string.Empty);
                }
                else if(long.TryParse(componentText, out var _))
                {
                    // Literal numérico
                    return new LiteralValueLinkExpressionComponent(componentText);
                }
            }
            
            return null;
        }

        private static DomainColumnName ParseIndexedColumn(string componentText)
        {
            return new DomainColumnName(componentText.Substring(0, componentText.IndexOf("(indice)", StringComparison.Ordinal)));
        }
    }
}
