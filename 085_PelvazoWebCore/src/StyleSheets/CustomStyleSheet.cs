/*
 * A style sheet whose Id, Less content and hash are supplied directly, with no dependencies. When
 * no hash is given, the hash is the MD5 of the content text, so identical content gives identical
 * hashes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Text;

namespace Pelvazo.Web.Core.StyleSheets
{
    public class CustomStyleSheet : IStyleSheet
    {
        private readonly string _id;
        private readonly Less _content;
        private readonly string _hash;
        private readonly IReadOnlyCollection<string> _dependencies;

        public CustomStyleSheet(string id, Less content, string hash)
        {
            _id = id ?? throw new ArgumentNullException(nameof(id));
            _content = content ?? throw new ArgumentNullException(nameof(content));
            _hash = hash ?? throw new ArgumentNullException(nameof(hash));
            // Dependencies stay empty in every instance, so the SequenceEqual in Equals compares
            // two empty lists.
            _dependencies = new List<string>();
        }

        /// <summary>
        /// content.Value is evaluated before the chained constructor runs, so a null content throws
        /// NullReferenceException, not ArgumentNullException.
        /// </summary>
        public CustomStyleSheet(string id, Less content) : this(id, content, content.Value.MD5Hash())
        {
        }
        
        public string Id => _id;
        public Less Content => _content;
        public IEnumerable<string> Dependencies => _dependencies;
        public string Hash() => _hash;

        public override bool Equals(object obj)
        {
            if (obj is null) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != GetType()) return false;
            var other = (CustomStyleSheet) obj;
            // Equality compares content and Id but not the hash, so two sheets with different
            // supplied hashes can still be equal.
            return Equals(_content, other._content) && string.Equals(_id, other._id) && _dependencies.SequenceEqual(other._dependencies);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Combines only content and Id, the same fields that Equals relies on.
                return (_content.GetHashCode() * 397) ^ _id.GetHashCode();
            }
        }

        public override string ToString()
        {
            return "Custom style sheet: " + Id;
        }
    }
}
