/*
 * Exposes the query's member properties as a sequence with no setter.
 */
using System.Collections.Generic;
using Pelvazo.Query.CubeModel;

namespace GarmeFen.Resources.CellSets
{
    public interface IQueryMemberProperties
    {
        IEnumerable<IPelvazoMemberProperty> MemberProperties { get; }
    }
}
