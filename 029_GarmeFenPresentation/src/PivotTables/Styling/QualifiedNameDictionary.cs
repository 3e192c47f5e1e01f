/*
 * A dictionary keyed by QualifiedNameKey that can also be searched by a partial key, plus
 * extension methods that take keys from member-access lambdas and store plain values or
 * ExpressionSetter instances under them. The setter overloads all funnel into the last Add, which
 * parses the key and builds the setter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace GarmeFen.Presentation.PivotTables.Styling
{
    public class QualifiedNameDictionary<TValue> : Dictionary<QualifiedNameKey, TValue>
    {
        /// <summary>
        /// True when partialKey is the stored key itself or, through IsParentOf, a parent of it.
        /// </summary>
        protected bool HasKeyPart(QualifiedNameKey key, QualifiedNameKey partialKey)
        {
            return partialKey.Equals(key) || partialKey.IsParentOf(key);
        }

        public bool ContainsKeyPart(QualifiedNameKey key)
        {
            // Scans every entry in turn, because a partial match cannot be found by hash lookup.
            return this.Any(x => this.HasKeyPart(x.Key, key));
        }

        public IEnumerable<TValue> GetValues(QualifiedNameKey key)
        {
            // Deferred: the filter runs only when the result is enumerated, so entries added
            // before then are included, and values come in the dictionary's enumeration order.
            return this
                .Where(x => this.HasKeyPart(x.Key, key))
                .Select(x => x.Value);
        }
    }

    public static class QualifiedNameDictionaryExtensions
    {
        public static void Add<TProperty, TValue>(
            this QualifiedNameDictionary<TValue> source,
            Expression<Func<CellStyle, TProperty>> keySelector,
            TValue value)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            if (keySelector == null)
            {
                throw new ArgumentNullException("keySelector");
            }

            // The key is parsed from the lambda's member path, and Dictionary.Add throws
            // ArgumentException when an equal key is already present.
            var key = QualifiedNameKey.ParseExpression(keySelector);
            source.Add(key, value);
        }

        public static void Add<TSource>(
            this QualifiedNameDictionary<IExpressionSetter<TSource>> source,
            Expression<Func<TSource, string>> keySelector)
        {            
            // Uses an identity conversion with a null default, so the raw string is stored as
            // given.
            source.Add(keySelector, x => x, default(string));
        }

        public static void Add<TSource, TProperty, TParameter>(
             this QualifiedNameDictionary<IExpressionSetter<TSource>> source,
             Expression<Func<TSource, TProperty>> keySelector,
             Func<string, TParameter, TProperty> convert,
             TParameter parameter)
        {
            // The lambda captures parameter and passes it to convert together with each string it
            // receives; the default is always default(TProperty).
            source.Add(keySelector, (x => convert(x, parameter)), default(TProperty));
        }

        public static void Add<TSource, TProperty>(
            this QualifiedNameDictionary<IExpressionSetter<TSource>> source,
            Expression<Func<TSource, TProperty>> keySelector,
            Func<string, TProperty> convert,
            TProperty defaultValue = default(TProperty))
        {
            if (source == null) throw new ArgumentNullException("source");
            if (keySelector == null) throw new ArgumentNullException("keySelector");
            var key = QualifiedNameKey.ParseExpression(keySelector);
            var setter = new ExpressionSetter<TSource, TProperty>(keySelector, convert, defaultValue);
            source.Add(key, setter);
        }
    }
}
