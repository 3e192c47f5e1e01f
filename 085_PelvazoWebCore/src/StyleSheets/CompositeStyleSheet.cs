/*
 * Presents a list of style sheets as one. The Id joins member Ids with "+", the content is the
 * combined Less of the distinct members, the dependencies are the union without duplicates, and
 * the hash is taken over all member hashes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Attributes;
using Pelvazo.Collections;
using Pelvazo.Text;

namespace Pelvazo.Web.Core.StyleSheets
{
    /// <summary>
    /// Composite style sheet combining multiple style sheets.
    /// </summary>
    public class CompositeStyleSheet : IStyleSheet
    {
        private readonly IEnumerable<IStyleSheet> _styleSheets;

        public CompositeStyleSheet(params IStyleSheet[] styleSheets)
        {
            _styleSheets = styleSheets ?? throw new ArgumentNullException(nameof(styleSheets));
        }
        public CompositeStyleSheet(IEnumerable<IStyleSheet> styleSheets)
        {
            _styleSheets = styleSheets ?? throw new ArgumentNullException(nameof(styleSheets));
        }

        /// <summary>
        /// For example, members with Ids "a" and "b" give "a+b". An empty list gives an empty Id.
        /// </summary>
        public string Id => _styleSheets.Select(s => s.Id).Join("+");
        /// <summary>
        /// Combine drops equal members before joining, but Id and Hash still count every member,
        /// including duplicates.
        /// </summary>
        public Less Content => new Less(StyleSheet.Combine(_styleSheets));

        public IEnumerable<string> Dependencies => _styleSheets.SelectMany(x => x.Dependencies).Distinct();
        public string Hash() => _styleSheets.Hash();

        public override bool Equals(object obj)
        {
            if (obj is null) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != GetType()) return false;
            return CollectionEqualityHelper.AreEqual(_styleSheets, ((CompositeStyleSheet) obj)._styleSheets);
        }

        public override int GetHashCode()
        {
            // Summing the member hash codes makes the result independent of member order. An empty
            // list gives 0.
            return _styleSheets.Aggregate(0, (hash, stylesheet) => hash + stylesheet.GetHashCode());
        }
    }
}
