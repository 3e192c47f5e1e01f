/*
 * Represents a recipient identified by email address, with ordering, equality and hashing all
 * keyed on Email.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace GarmeFen.Resources.PublicationRules
{
    public class EmailRecipient : Recipient
    {
        public string Email { get; set; }

        public override T Accept<T>(IRecipientVisitor<T> visitor)
        {
            return visitor.EmailRecipient(this);
        }

        /// <summary>
        /// Against a recipient of another type, ordering is left to the base Recipient comparison.
        /// Between two email recipients the comparison is ordinal and case-sensitive, so "B" sorts
        /// before "a".
        /// </summary>
        public override int CompareTo(Recipient other)
        {
            var other2 = other as EmailRecipient;

            if (other2 is null)
            {
                return base.CompareTo(other);
            }

            return string.Compare(Email, other2.Email, StringComparison.Ordinal);
        }

        [SuppressMessage("ReSharper", "AssignNullToNotNullAttribute")]
        public override bool Equals(object obj)
        {
            // ReSharper disable once UseNullPropagation
            if (!(obj is EmailRecipient rhs))
            {
                return false;
            }

            return Email == rhs.Email;
        }

        public override int GetHashCode()
        {
            return Email.GetHashCode();
        }
    }
}
