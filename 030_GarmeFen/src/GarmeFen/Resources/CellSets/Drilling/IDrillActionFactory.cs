/*
 * Builds the concrete drill steps, each returned as its own type. Steps that act on a whole
 * hierarchy take its name as a string, steps on members take a read-only member collection, and
 * drilling up takes a level.
 */
using System.Collections.Generic;
using Pelvazo.Query.CubeModel;

namespace GarmeFen.Resources.CellSets.Drilling
{
    public interface IDrillActionFactory
    {
        DrillDownOnHierarchy DrillDownOnHierarchy(string hierarchy);

        DrillUpFromLevel DrillUpFromLevel(IPelvazoLevel level);

        DrillDownOnMembers DrillDownOnMembers(IReadOnlyCollection<IPelvazoMember> members);

        UnwrapHierarchy UnwrapHierarchy(string hierarchy);

        RestrictHierarchy RestrictHierarchy(IReadOnlyCollection<IPelvazoMember> restrictions);
    }
}
