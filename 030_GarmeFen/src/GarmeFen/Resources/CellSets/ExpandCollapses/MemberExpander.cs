/*
 * Expands one member on the axis carrying its hierarchy. If the member was explicitly collapsed,
 * only that collapse is undone. Otherwise an expansion entry is added, unless one already exists.
 */
using System.Linq;
using Pelvazo.Collections;
using Pelvazo.Query.CubeModel;

namespace GarmeFen.Resources.CellSets.ExpandCollapses
{
    public class MemberExpander : MemberExpanderCollapser
    {
        public MemberExpander(CellSetResource resource, IPelvazoMember member) : base(resource, member) {}

		public void Expand()
		{
			if (AxisIndex < 0)
			{
				return;
			}

			if (UncollapseIfExplicitlyCollapsed())
			{
				return;
			}

			ExpandMember();
		}

		private bool UncollapseIfExplicitlyCollapsed()
		{
			var collapsedMember = CollapsedMembers.FirstOrDefault(m => m.UniqueName == Member.UniqueName);
			if (collapsedMember != null)
			{
				// Removes every entry with that unique name, so duplicates go together.
				CollapsedMembers.RemoveAll(m => m.UniqueName == collapsedMember.UniqueName);
				return true;
			}

			return false;
		}

		private void ExpandMember()
		{
			if (Expansions.None(expansion => expansion.UniqueNameCubeObject.Equals(Member)))
			{
				Expansions.Add(new ExpandedMember(Member));
			}
		}
	}
}
