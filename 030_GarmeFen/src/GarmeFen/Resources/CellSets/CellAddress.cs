// The address of a cell of a cell set: the members of its column and row tuples together (written from its callers:
// built from a tuple or from members, read through Members/SerializableMembers, used as a dictionary key in the
// resource's saved styles, annotations and chart points).
using System;
using System.Collections.Generic;
using Pelvazo.Attributes;
using Pelvazo.CubeModel;
using Pelvazo.Query.CubeModel;

namespace GarmeFen.Resources.CellSets
{
    [Serializable]
    public class CellAddress : PelvazoTuple
    {
        [ForXmlSerializationOnly]
        public CellAddress()
        {
        }

        public CellAddress(IEnumerable<IPelvazoMember> members) : base(members)
        {
        }

        public CellAddress(IPelvazoTuple tuple) : base(tuple.Members)
        {
        }
    }
}
