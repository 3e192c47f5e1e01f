/*
 * Holds pivot table styles keyed by paths into CellStyle, which are parsed from lambda
 * expressions. Add stores a literal value, and Map stores values that are themselves paths into a
 * theme. Except copies the styles, leaving out one path and every key under it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using GarmeFen.Resources;
using Pelvazo.Collections;

namespace GarmeFen.Presentation.PivotTables.Styling
{
    public class PivotTableStyleDictionary : QualifiedNameDictionary<PivotTableStyle>
    {
        public void Add<TProperty, TValue>(Expression<Func<CellStyle, TProperty>> keySelector, TValue value)
        {
            var key = QualifiedNameKey.ParseExpression(keySelector);
            // The value is kept as text through ToString, so a null value throws here.
            var style = new PivotTableStyle(key, value.ToString());
            this[key] = style;
        }

        public void Map(Expression<Func<ThemeKeys, StyleProperties>> valueSelector, Mapping keyMapping)
        {
            foreach (var mapping in keyMapping)
            {
                var key = QualifiedNameKey.ParseExpression(mapping.Key);
                // Joins the theme selector with the mapping's StyleProperties path into one path
                // from ThemeKeys, which is stored as the style value instead of a literal.
                var value = QualifiedNameKey.ParseExpression(valueSelector.Combine(mapping.Value));
                var style = new PivotTableStyle(key, value);
                this[key] = style;
            }
        }

        public PivotTableStyleDictionary Except(Expression<Func<CellStyle, object>> keySelector)
        {
            var key = QualifiedNameKey.ParseExpression(keySelector);
            var result = new PivotTableStyleDictionary();
            // Fills a new dictionary, so this one stays unchanged.
            result.AddRange(this.Where(x => !HasKeyPart(x.Key, key)));
            return result;
        }

        public class StylePropertyMapping : Dictionary<StyleProperty, Expression<Func<CellStyle, object>>>
        {
        }

        public class Mapping : Dictionary<Expression<Func<CellStyle, object>>, Expression<Func<StyleProperties, object>>>
        {
        }
    }
}
