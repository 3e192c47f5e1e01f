/*
 * Reuses the base selection set builder but turns on summary member expansion; both constructors
 * pass their arguments straight to the base class.
 */
using GarmeFen.Core.Resources.DataSources;
using Pelvazo.Olap.Query;


namespace GarmeFen.Resources.CellSets
{
	public class CellSetSelectionFilterSetBuilder : CellSetSelectionSetBuilder
	{
		/// <summary>
		/// Fixed at true, so no instance can switch this off.
		/// </summary>
		protected override bool ExpandSummaryMembers => true;


		public CellSetSelectionFilterSetBuilder (CellSetResource resourceInstance) : base (resourceInstance) { }

		public CellSetSelectionFilterSetBuilder (AnalysisQuery query, ICubeConnectionInfo connection) : base (query, connection) { }
	}
}
