/*
 * Serializable, cloneable key for a node in a cell set: a tuple plus a flag that tells an
 * aggregate node apart from a plain node over the same tuple. Equality and hashing both use the
 * flag and the tuple.
 */
using System;
using System.Linq;
using Pelvazo.Attributes;
using Pelvazo.CubeModel;
using Pelvazo.Query.CubeModel;
using Pelvazo.Text;

namespace GarmeFen.Resources.CellSets
{
    [Serializable]
    public class NodeAddress : INodeAddress, ICloneable
    {
        PelvazoTuple _container;
        bool _isAggregate;

        IPelvazoTuple INodeAddress.Tuple => Tuple;

        public PelvazoTuple Tuple { get => _container;
            [ForXmlSerializationOnly] set => _container = value; }
        public bool IsAggregate { get => _isAggregate;
            [ForXmlSerializationOnly] set => _isAggregate = value; }

        public NodeAddress()
        { }

        public NodeAddress(PelvazoTuple tuple, bool isAggregate) : this()
        {
            Tuple = tuple;
            IsAggregate = isAggregate;
        }

        /// <summary>
        /// Both the flag and the tuples must match, so an aggregate address never equals the plain
        /// address of the same tuple.
        /// </summary>
        public override bool Equals(object obj)
        {
            var address = obj as NodeAddress;
            return (address != null && address.IsAggregate == IsAggregate && Equals(address.Tuple, Tuple));
        }

        public override int GetHashCode()
        {
            // Flipping every bit for aggregates gives the two kinds of address on one tuple
            // different hash codes, while equal addresses still hash alike.
            return IsAggregate ? ~Tuple.GetHashCode() : Tuple.GetHashCode();
        }

        public NodeAddressHash Hash => new NodeAddressHash(Tuple.TupleHash, IsAggregate);

        /// <summary>
        /// Uses the parameterless constructor, then clones the tuple when it is not null, so the
        /// copy holds its own tuple rather than the original's.
        /// </summary>
        public object Clone()
        {
            return new NodeAddress
            {
                Tuple = Tuple?.Clone(),
                IsAggregate = IsAggregate
            };
        }

        public override string ToString()
        {
            return "NodeAddress: [" + Tuple.Members.Select(m => m.UniqueName).Join(", ") + "]" +
                   (IsAggregate ? " Aggregate" : string.Empty);
        }
    }
}
