/*
 * A parameter reference in SQL templates: a name plus an optional format specifier.
 * ToTemplateString renders it between hash signs, and equality and hashing both use the name and
 * the specifier.
 */
using System;
using ObmeDor.Core.DomainModel.Parameters;
using Pelvazo.Reflection;

namespace ObmeDor.Core.Relational.Query
{
    public class ParameterToken
    {
        public ParameterToken(ParameterName name, string formatSpecifier)
        {
            Name = name;
            FormatSpecifier = formatSpecifier;
        }

        public ParameterName Name { get; }
        public string FormatSpecifier { get; }

        public string ToTemplateString()
        {
            // Only a null specifier omits the colon. Name Start with specifier yyyy gives
            // "#Start:yyyy#", null gives "#Start#", and an empty string gives "#Start:#".
            if (FormatSpecifier == null)
            {
                return $@"#{Name}#";
            }
            return $@"#{Name}:{FormatSpecifier}#";
        }

        protected bool Equals(ParameterToken other)
        {
            return object.Equals(Name, other.Name) && string.Equals(FormatSpecifier, other.FormatSpecifier);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // An exact runtime type match is required, so subclasses never compare equal to this
            // class.
            if (obj.GetType() != GetType()) return false;
            return Equals((ParameterToken)obj);
        }

        public override int GetHashCode()
        {
            // unchecked lets the multiply by 397 wrap on overflow instead of throwing, which mixes
            // the name hash before it is XORed with the specifier hash.
            unchecked
            {
                return (Name.GetHashCode() * 397) ^ FormatSpecifier.GetHashCodeSafe();
            }
        }
    }
}
