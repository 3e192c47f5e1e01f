/*
 * An immutable URL key/value pair whose equality ignores case, using ordinal comparison on both
 * the key and the value.
 */
using System;
using Pelvazo.Utilities;

namespace Pelvazo.Web.Core
{
    public class UrlParameter
    {        
        public UrlParameter(string key, string value)
        {
            this.Key = key;
            this.Value = value; 
        }
        
        public string Key { get; }
        public string Value { get; }

        public override bool Equals(object obj)
        {
            return obj.IfIs<UrlParameter>(other =>
                string.Equals(other.Key, this.Key, StringComparison.OrdinalIgnoreCase)
                && string.Equals(other.Value, this.Value, StringComparison.OrdinalIgnoreCase)
            );
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // The hash uses the same case-insensitive comparer as Equals, so equal parameters
                // hash alike. A null part counts as 0, and multiplying by 397 makes swapped keys
                // and values hash differently. unchecked lets overflow wrap around instead of
                // throwing.
                return ((Key != null ? StringComparer.OrdinalIgnoreCase.GetHashCode(Key) : 0)*397) ^ (Value != null ? StringComparer.OrdinalIgnoreCase.GetHashCode(Value) : 0);
            }
        }
    }
}
