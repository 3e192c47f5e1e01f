/*
 * Tree node holding a list of if statements and an else part as IMdxObject children, stored as
 * given and dispatched to a visitor.
 */
namespace Pelvazo.Mdx.MdxClass
{
	public class CaseSearchStatement : IMdxObject
	{
		#region Private members
		
		IMdxObject _ifStatementList;
		IMdxObject _elseStatement;
		
		#endregion
		
		#region Constructors
		
		public CaseSearchStatement()
		{
		}
		
		public CaseSearchStatement(IMdxObject newIfStatementList, IMdxObject newElseStatement)
		{
			_ifStatementList = newIfStatementList;
			_elseStatement = newElseStatement;
		}
		
		#endregion
		
		#region IMdxObject Members

		public IMdxObject IfStatementList {
			get {
				return _ifStatementList;
			}
		}

		/// <summary>
		/// Null if the parameterless constructor was used or null was passed for the else part.
		/// </summary>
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
