/*
 * Tree node holding a scalar expression, a list of if statements and an else part, all IMdxObject
 * children stored as passed and handed to a visitor.
 */
namespace Pelvazo.Mdx.MdxClass
{
	public class CaseSimpleStatement : IMdxObject
	{
		#region Private members
		
		IMdxObject _scalarExpression;
		IMdxObject _ifStatementList;
		IMdxObject _elseStatement;
		
		#endregion
		
		#region Constructors
		
		public CaseSimpleStatement()
		{
		}
		
		/// <summary>
		/// Argument order is scalar expression, if list, else part; swapping them still compiles
		/// since all share one type.
		/// </summary>
		public CaseSimpleStatement(IMdxObject newScalarExpression, IMdxObject newIfStatementList, IMdxObject newElseStatement)
		{
			_scalarExpression = newScalarExpression;
			_ifStatementList = newIfStatementList;
			_elseStatement = newElseStatement;
		}
		
		#endregion
		
		#region IMdxObject Members

		public IMdxObject ScalarExpression {
			get {
				return _scalarExpression;
			}
		}

		public IMdxObject IfStatementList {
			get {
				return _ifStatementList;
			}
		}

		public IMdxObject ElseStatement {
			get {
				return _elseStatement;
			}
		}

		public void AcceptVisitor(IMdxVisitor visitor) {
			visitor.Visit(this);
		}
		#endregion
	}
}
