/*
 * Represents a group recipient identified by user name, with ordering, equality and hashing all
 * keyed on UserName.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace GarmeFen.Resources.PublicationRules
{
    public class GroupRecipient : Recipient
    {
        public required string UserName { get; set; }

        public override T Accept<T>(IRecipientVisitor<T> visitor)
        {
            return visitor.GroupRecipient(this);
        }

        /// <summary>
        /// Against another recipient type, the base Recipient comparison decides. Between groups
        /// the order is ordinal and case-sensitive, so "Z" sorts before "a".
        /// </summary>
        public override int CompareTo(Recipient other)
        {
            var other2 = other as GroupRecipient;

            if (other2 is null)
            {
                return base.CompareTo(other);
            }

            return string.Compare(UserName, other2.UserName, StringComparison.Ordinal);
        }

        [SuppressMessage("ReSharper", "AssignNullToNotNullAttribute")]
        public override bool Equals(object obj)
        {
            // ReSharper disable once UseNullPropagation
            if (!(obj is GroupRecipient rhs))
            {
                return false;
            }

            // Equality uses the same UserName as GetHashCode, so equal groups hash alike.
            return UserName == rhs.UserName;
        }

        public override int GetHashCode()
        {
            return UserName.GetHashCode();
        }
    }
}
