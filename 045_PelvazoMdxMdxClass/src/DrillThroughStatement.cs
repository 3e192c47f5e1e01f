namespace Pelvazo.Mdx.MdxClass
{
	using System.Collections.ObjectModel;

	/// <summary>
	/// Drill-through node wrapping a select statement, a row limit and the columns to return.
	/// </summary>
	public class DrillThroughStatement : IMdxObject
	{
		#region Private members
		
		SelectStatement _selectStatement;
		/// <summary>
		/// Zero, the default, is what a statement built without a row limit holds.
		/// </summary>
		uint _maxRows;
		/// <summary>
		/// Created eagerly so ReturnColumns is never null; every constructor that takes a list
		/// copies into it.
		/// </summary>
		Collection<IMdxObject> _returnColumns = new Collection<IMdxObject>();
		
		#endregion
		
		#region Constructors
		
		public DrillThroughStatement()
		{
		}
		
		///<summary>
		/// Constructor initializes drill-through statement with select statement.
		/// </summary>
		public DrillThroughStatement(SelectStatement newSelectStatement)
		{
			_selectStatement = newSelectStatement;
		}
		/// <summary>
		/// Constructor initializes drill-through statement with select statement and 
		/// number of rows to return
		/// </summary>
		
		public DrillThroughStatement(SelectStatement newSelectStatement, Number newMaxRows)
		{
			_selectStatement = newSelectStatement;
			// The Number value is parsed as an unsigned integer, so text that is negative,
			// fractional or above uint.MaxValue throws rather than being stored.
			_maxRows = uint.Parse(newMaxRows.Value);
		}
		
		// constructor initializes drill-through statement with select statement and columns to return

		public DrillThroughStatement(SelectStatement newSelectStatement, List newAttributeList)
		{
			_selectStatement = newSelectStatement;
			// Items are copied one by one, so later changes to the passed list do not reach this
			// node.
			foreach (IMdxObject ex in newAttributeList.ExpressionList) {
				_returnColumns.Add(ex);
			}
		}
		// constructor initializes drill-through statement with select statement and 
		// attribute list and maximum number of return rows.
		
		public DrillThroughStatement(SelectStatement newSelectStatement, Number newMaxRows, List newAttributeList)
		{
			_selectStatement = newSelectStatement;
			// Parsed with the same rules as the two-argument form, so bad text throws before the
			// columns are copied.
			_maxRows = uint.Parse(newMaxRows.Value);
			foreach (IMdxObject ex in newAttributeList.ExpressionList) {
				_returnColumns.Add(ex);
			}
		}
		
		#endregion
		
		#region Properties
		///<summary>
		/// Returns SelectStatement defined by MDX parser.
		///</summary>
		public SelectStatement SelectStatement {
			get {
				return _selectStatement;
			}
		}
		///<summary>
		/// Sets maxRows value.
		///</summary>
		public DrillThroughStatement MaxRows(uint newValue)
		{
			_maxRows = newValue;
			return this;
		}
		///<summary>
		/// Sets select statement value.
		///</summary>
		public void SetSelectStatement(SelectStatement newSelectStatement)
		{
			_selectStatement = newSelectStatement;
		}
		///<summary>
		/// Adds an expression to a list of return columns. 
		/// Expressions added to this list can be the member hierarchies of a cube, level, dimension properties, or intrinsic member properties. 
		///</summary>
		public DrillThroughStatement AddReturnColumn(IMdxObject newReturnColumn)
		{
			_returnColumns.Add(newReturnColumn);
			return this;
		}
		
		///<summary>
		/// Gets or sets maximum number of rows to return
		///</summary>
		public uint MaxRowsCount {
			get {
				return _maxRows;
			}
			set {
				_maxRows = value;
			}
		}
		
		///<summary>
		/// Returns list of columns to return
		///</summary>
		public Collection<IMdxObject> ReturnColumns {
			get {
				return _returnColumns;
			}
		}
		
		#endregion
		
		#region IMdxObject Members
		
		
		public void AcceptVisitor(IMdxVisitor visitor)
		{
			visitor.Visit(this);
		}
		
		#endregion
	}

}
