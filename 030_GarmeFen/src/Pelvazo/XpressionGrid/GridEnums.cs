namespace Pelvazo.XpressionGrid
{
	/// <summary>
	/// Where aggregate rows appear relative to detail rows; Default leaves the choice to the grid.
	/// </summary>
	public enum AggregatePosition
	{
		Default,
		First,
		Last,
		/// <summary>Appended: no aggregate row/column at all (CellSetEvaluator adds the aggregate template unless Exclude).</summary>
		Exclude,
	}

	/// <summary>
	/// Expansion control shown for a grid member.
	/// </summary>
	public enum ExpandableState
	{
		NoExpand,
		Expandable,
		Collapsible,
		CanInsertChildren,
		CanRemoveChildren,
	}

	/// <summary>
	/// None marks ordinary rows; Subtotal rows total one group, OverallSummary rows total
	/// everything.
	/// </summary>
	public enum SummaryType
	{
		None,
		OverallSummary,
		Subtotal,
	}
}
