/*
 * Builds each kind of drill action from its single argument, one method per action type. Every
 * call returns a fresh instance. The factory itself keeps no state, so calls can come in any
 * order.
 */
using System.Collections.Generic;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.QueryParts;

namespace GarmeFen.Resources.CellSets.Drilling
{
	class DrillActionFactory : IDrillActionFactory
	{
		public DrillDownOnHierarchy DrillDownOnHierarchy(string hierarchy)
		{
			return new DrillDownOnHierarchy(hierarchy);
		}

		public DrillDownOnMembers DrillDownOnMembers(IReadOnlyCollection<IPelvazoMember> members)
		{
			return new DrillDownOnMembers(members);
		}

		public DrillUpFromLevel DrillUpFromLevel(IPelvazoLevel level)
		{
			return new DrillUpFromLevel(level);
		}

		public RestrictHierarchy RestrictHierarchy(IReadOnlyCollection<IPelvazoMember> restrictions)
		{
			return new RestrictHierarchy(restrictions);
		}

		public UnwrapHierarchy UnwrapHierarchy(string hierarchy)
		{
			return new UnwrapHierarchy(hierarchy);
		}
	}
}
