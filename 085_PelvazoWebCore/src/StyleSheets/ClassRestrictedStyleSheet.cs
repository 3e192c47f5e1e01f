/*
 * Decorates another style sheet by nesting its Less content inside a selector for one CSS class,
 * which scopes every rule to elements under that class. The Id, hash and equality combine the
 * inner sheet with the class name, and dependencies pass through unchanged.
 */
using System;
using System.Collections.Generic;

namespace Pelvazo.Web.Core.StyleSheets
{
    public class ClassRestrictedStyleSheet : IStyleSheet
    {
        private readonly IStyleSheet _unrestrictedStyleSheet;
        private readonly string _classRestriction;

        public ClassRestrictedStyleSheet(string classRestriction, IStyleSheet unrestrictedStyleSheet)
        {
            _unrestrictedStyleSheet = unrestrictedStyleSheet ?? throw new ArgumentNullException(nameof(unrestrictedStyleSheet));
            _classRestriction = classRestriction ?? throw new ArgumentNullException(nameof(classRestriction));
        }

        /// <summary>
        /// For example, an inner Id "Site.Main" with the class "dark" gives "Site.Main.dark".
        /// </summary>
        public string Id => _unrestrictedStyleSheet.Id + "." + _classRestriction;

        /// <summary>
        /// The output has the form ".dark { ...inner... }", which relies on Less nesting. The inner
        /// content is read again on each access.
        /// </summary>
        public Less Content => new Less($".{_classRestriction}\n {{\n {_unrestrictedStyleSheet.Content} \n}}");

        public IEnumerable<string> Dependencies => _unrestrictedStyleSheet.Dependencies;
        /// <summary>
        /// Appending the class name means the same inner sheet under two classes gets two different
        /// hashes.
        /// </summary>
        public string Hash() => _unrestrictedStyleSheet.Hash() + _classRestriction;

        public override bool Equals(object obj)
        {
            if (obj is null) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != GetType()) return false;
            var other = (ClassRestrictedStyleSheet) obj;
            return _unrestrictedStyleSheet.Equals(other._unrestrictedStyleSheet) && string.Equals(_classRestriction, other._classRestriction);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                return (_unrestrictedStyleSheet.GetHashCode() * 397) ^ _classRestriction.GetHashCode();
            }
        }
    }
}
