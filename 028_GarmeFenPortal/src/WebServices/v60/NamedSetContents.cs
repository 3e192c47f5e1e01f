/*
 * Data classes returned by the named-set web method, nested as result > contents > tuples >
 * members. The parameterless constructors and settable properties let each object be created empty
 * and filled in later. Members compare by value so equal members can be matched.
 */
namespace GarmeFen.Portal.WebServices.v60
{
    using System;
    using System.Collections.ObjectModel;

    public class NamedSetMember
    {
        public string UniqueName { get; set; }

        public string Caption { get; set; }

        public string Description { get; set; }

        public string Hierarchy { get; set; }

        /// <summary>
        /// Two members are equal only when all four strings match exactly with ordinal comparison;
        /// null matches only null.
        /// </summary>
        public override bool Equals(object obj)
        {
            NamedSetMember compareMember = obj as NamedSetMember;
            if (compareMember == null)
                return false;

            return string.Equals(UniqueName, compareMember.UniqueName) &&
                   string.Equals(Caption, compareMember.Caption) &&
                   string.Equals(Hierarchy, compareMember.Hierarchy) &&
                   string.Equals(Description, compareMember.Description);
        }

        /// <summary>
        /// XORs the hashes of the non-null fields, so equal members hash equally and an all-null
        /// member hashes to 0. Equal strings in two fields cancel out: when Caption and Description
        /// are both "X", the hash is UniqueName's hash XOR Hierarchy's hash. Changing a field
        /// changes the hash of a member already stored in a hash set.
        /// </summary>
        public override int GetHashCode()
        {
            int hash = 0;

            if (UniqueName != null)
                hash = UniqueName.GetHashCode();
            if (Caption != null)
                hash ^= Caption.GetHashCode();
            if (Hierarchy != null)
                hash ^= Hierarchy.GetHashCode();
            if (Description != null)
                hash ^= Description.GetHashCode();

            return hash;
        }
    }

    public class NamedSetTuple
    {
        public NamedSetTuple() { }

        public NamedSetTuple(Collection<NamedSetMember> members)
        {
            Members = members;
        }

        public Collection<NamedSetMember> Members { get; set; }
    }

    public class NamedSetContents
    {
        public NamedSetContents() { }

        public NamedSetContents(Guid id, Collection<NamedSetTuple> tuples)
        {
            ResourceId = id;
            Tuples = tuples;
        }

        public Guid ResourceId { get; set; }

        public Collection<NamedSetTuple> Tuples { get; set; }
    }

    public class NamedSetContentsResult : WebServiceResult
    {
        public NamedSetContentsResult() { }

        /// <summary>
        /// Leaves ResourceContents null, which is the shape used for every failed lookup.
        /// </summary>
        public NamedSetContentsResult(bool success, string message): base(success, message)
        {
            ResourceContents = null;
        }

        public NamedSetContentsResult(bool success, string message, NamedSetContents contents)
            : base(success, message)
        {
            ResourceContents = contents;
        }

        public NamedSetContents ResourceContents { get; set; }
    }
}
