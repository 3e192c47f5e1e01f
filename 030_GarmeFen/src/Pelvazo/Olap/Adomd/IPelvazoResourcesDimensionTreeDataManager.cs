/*
 * Extends the dimension-tree lookups with calculated members, named-set children and time
 * functions. The two children lookups are keyed by Guid, not by unique name.
 */
using System;
using System.Collections.Generic;
using GarmeFen.Core.Resources;
using Pelvazo.Olap.Query;
using Pelvazo.Query.CubeModel;

namespace Pelvazo.Olap.Adomd
{
    public interface IPelvazoResourcesDimensionTreeDataManager : IDimensionTreeDataManager
    {
        IEnumerable<PelvazoCalculatedMemberMember> GetCalculatedMembers(string parentUniqueName);

        IEnumerable<Resource> GetPelvazoCalculatedMemberChildren(Guid calculatedMemberId, string searchText);
        IEnumerable<IPelvazoMember> GetPelvazoNamedSetChildren(Guid namedSetId, int maxCount);
        IEnumerable<Resource> GetTimeFunctions(string hierarchyUniqueName);
    }
}
