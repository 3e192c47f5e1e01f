/*
 * Wraps selected set components with display captions, groups them into tuples whose caption is
 * built from their members' captions, and pairs a SetList with its own caption.
 */
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using Pelvazo.Text;
using Pelvazo.Query.QueryParts;

namespace GarmeFen.Resources.CellSets
{
	public class SelectionMember
	{
		public SelectionMember()
		{
		}

		public SelectionMember(ISetComponent member) => Member = member;

		public ISetComponent Member { get; set; }
		public string Caption { get; set; }
	}

	public class SelectionTuple
	{
		/// <summary>
		/// ToList copies the sequence, so later changes to the source don't reach the tuple.
		/// </summary>
		public SelectionTuple(IEnumerable<SelectionMember> members) => Members = members.ToList();

		public IList<SelectionMember> Members { get; }
		/// <summary>
		/// Recomputed on each read: member captions go through NotNullOrEmpty and are joined with
		/// ", ".
		/// </summary>
		public string Caption => Members.Select(s => s.Caption).NotNullOrEmpty().Join(", ");
	}

	public class SelectionSetList
	{
		public SetList SetList { get; set; }
		public string Caption { get; set; }
	}
}
