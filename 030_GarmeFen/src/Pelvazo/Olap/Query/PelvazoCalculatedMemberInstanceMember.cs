/*
 * Represents one result member produced by a calculated member instance in a query. Its identity
 * is the referenced calculated member plus an index that separates repeated uses of that member.
 * Each public constructor stores a reference to the calculated member's resource id and then
 * computes the index. Equality and the hash code both rest on that id-and-index pair rather than
 * on the inherited member data. Clone copies the base properties and then these two fields, while
 * XML serialization goes through the parameterless constructor and the two setter properties.
 */
using System;
using System.Diagnostics;
using System.Xml.Serialization;
using Pelvazo.Attributes;
using GarmeFen.Core.Resources;
using GarmeFen.Resources;
using Pelvazo.Cryptography;
using Pelvazo.CubeModel.Factory;
using Pelvazo.Primitives;
using Pelvazo.Query;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.QueryParts;

namespace Pelvazo.Olap.Query
{
    [Serializable]
    [DebuggerDisplay("Calc Member Instance Member: {UniqueName,nq}")]
    public class PelvazoCalculatedMemberInstanceMember : QueryMember
    {
        private int _index;
        private ResourceReference<PelvazoCalculatedMember> _calculatedMember;
        /// <summary>
        /// Not serialized; the Hash getter rebuilds it lazily from the id and index.
        /// </summary>
        [NonSerialized]
        private MemberHash _hash;

        public PelvazoCalculatedMemberInstanceMember(IPelvazoMember resultMember, PelvazoCalculatedMemberInstance calcMemberInstance, IMdxQuery sourceQuery, ICubeDefinition cubeDef) : base(resultMember, calcMemberInstance, sourceQuery, cubeDef)
        {
            // _calculatedMember must be assigned before GetIndex, because the predicate inside
            // GetIndex compares against it.
            _calculatedMember = new ResourceReference<PelvazoCalculatedMember>(calcMemberInstance.CalculatedMemberResource.Id);
            _index = GetIndex(calcMemberInstance, sourceQuery, resultMember.UniqueName);
        }

        public PelvazoCalculatedMemberInstanceMember(IPelvazoMember resultMember, PelvazoCalculatedMemberInstance calcMemberInstance, IMdxQuery sourceQuery) : base(resultMember, calcMemberInstance)
        {
            _calculatedMember = new ResourceReference<PelvazoCalculatedMember>(calcMemberInstance.CalculatedMemberResource.Id);
            _index = GetIndex(calcMemberInstance, sourceQuery, resultMember.UniqueName);
        }

        public PelvazoCalculatedMemberInstanceMember(string uniqueName, PelvazoCalculatedMemberInstance calcMemberInstance, IMdxQuery sourceQuery, ICubeDefinition cubeDef) : base(uniqueName, calcMemberInstance, sourceQuery, cubeDef)
        {
            _calculatedMember = new ResourceReference<PelvazoCalculatedMember>(calcMemberInstance.CalculatedMemberResource.Id);
            _index = GetIndex(calcMemberInstance, sourceQuery, uniqueName);
        }

        private int GetIndex(PelvazoCalculatedMemberInstance calcMemberInstance, IMdxQuery sourceQuery,
            string resultMemberUniqueName)
        {
            // With shared unique names off, the index is this instance's position among the query
            // parts that are instances of the same calculated member, collected by RecurseOnQuery;
            // IndexOf gives -1 if the instance is absent. With the switch on, the index is the
            // duplicate number read from the result member's unique name.
            return !ResourceSwitch.SharedCalcMemberUniqueNames.Enabled
                ? sourceQuery.RecurseOnQuery(qp => qp is PelvazoCalculatedMemberInstance c && c.CalculatedMemberResource == _calculatedMember, null, null, null, qp => qp is ISetComponent).IndexOf(calcMemberInstance)
                : AbstractPelvazoCellSetFactory.GetDuplicateNumber(resultMemberUniqueName);
        }

        public ResourceReference<PelvazoCalculatedMember> CalculatedMember
        {
            get { return _calculatedMember; }
        }

        public override IPelvazoMember Clone()
        {
            var pelvazoCalcMemberInstanceMem = new PelvazoCalculatedMemberInstanceMember(this);
            CopyPropertiesOnto(pelvazoCalcMemberInstanceMem);
            // The private copy constructor only runs the base copy, so the reference and index are
            // set here after CopyPropertiesOnto.
            pelvazoCalcMemberInstanceMem._calculatedMember = (ResourceReference<PelvazoCalculatedMember>)_calculatedMember.Clone();
            pelvazoCalcMemberInstanceMem._index = _index;
            return pelvazoCalcMemberInstanceMem;
        }

        public override QueryMember Clone(Guid newSourceQueryPartId)
        {
            var queryMember = (PelvazoCalculatedMemberInstanceMember)Clone();
            // The clone is pointed at the new source query part id, while its calculated member
            // and index stay as copied.
            RemapSourceQueryPartId(queryMember, newSourceQueryPartId);
            return queryMember;
        }

        private PelvazoCalculatedMemberInstanceMember(PelvazoCalculatedMemberInstanceMember original) : base(original)
        {
        }

        public override bool Equals(object obj)
        {
            var member = obj as PelvazoCalculatedMemberInstanceMember;
            // Two members are equal when they reference the same calculated member and carry the
            // same index. For example, uses of one calculated member at index 0 and at index 1 are
            // distinct.
            return member != null && member._calculatedMember == _calculatedMember && member._index == _index;
        }

        public override int GetHashCode()
        {
            return Hash.GetHashCode();
        }

        public override MemberHash Hash
        {
            get
            {
                // The hash is FarmHash64 of the text "{id}_{index}", cached after the first call.
                // Equal members always produce equal text and therefore the same hash.
                return _hash ?? (_hash = new MemberHash(new Hash64(FarmHash.Hash64($"{_calculatedMember.Id}_{_index}"))));
            }
        }

        /// <summary>
        /// Used only by the XML serializer, which leaves both fields at their defaults until the
        /// setters below run.
        /// </summary>
        [ForXmlSerializationOnly]
        public PelvazoCalculatedMemberInstanceMember()
        {
        }

        [XmlElement("CalculatedMember")]
        public ResourceReference<PelvazoCalculatedMember> SerializedCalculatedMember
        {
            [ForXmlSerializationOnly]
            get { return _calculatedMember; }
            [ForXmlSerializationOnly]
            set { _calculatedMember = value; }
        }

        /// <summary>
        /// Serialized as the QueryIndex element, so members restored from XML keep the identity
        /// used by Equals and Hash.
        /// </summary>
        [XmlElement("QueryIndex")]
        public int Index
        {
            [ForXmlSerializationOnly]
            get { return _index; }
            [ForXmlSerializationOnly]
            set { _index = value; }
        }
    }
}
