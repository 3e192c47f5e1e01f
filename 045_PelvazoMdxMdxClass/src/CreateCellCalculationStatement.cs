/*
 * Tree node holding a calculation name and a cell calculation clause list as IMdxObject children,
 * stored unchanged and passed to a visitor through AcceptVisitor.
 */
namespace Pelvazo.Mdx.MdxClass
{
	public class CreateCellCalculationStatement : IMdxObject
	{
		#region Private members
		
		IMdxObject _calculationName;
		IMdxObject _cellCalculationClauseList;
		
		#endregion
		
		#region Constructors
		
		public CreateCellCalculationStatement()
		{
		}
		
		/// <summary>
		/// Both parameters are IMdxObject, so swapped arguments compile; the first becomes
		/// CalculationName, the second CellCalculationClauseList.
		/// </summary>
		public CreateCellCalculationStatement(IMdxObject newCalculationName, IMdxObject newCellCalculationClauseList)
		{
			_calculationName = newCalculationName;
			_cellCalculationClauseList = newCellCalculationClauseList;
		}
		
		#endregion
		
		#region IMdxObject Members

		public IMdxObject CalculationName {
			get {
				return _calculationName;
			}
		}

		public IMdxObject CellCalculationClauseList {
			get {
				return _cellCalculationClauseList;
			}
		}

		public void AcceptVisitor(IMdxVisitor visitor) {
			visitor.Visit(this);
		}
		
		#endregion
	}
}
