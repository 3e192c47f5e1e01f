/*
 * Tree node wrapping the expression of an else branch as one IMdxObject child, dispatched to a
 * visitor.
 */
namespace Pelvazo.Mdx.MdxClass
{
	public class ElseStatement : IMdxObject
	{
		#region Private members
		
		IMdxObject _elseExpression;
		
		#endregion
		
		#region Constructors
		
		public ElseStatement()
		{
		}
		
		/// <summary>
		/// Parameter is named newElseStatement but is stored as ElseExpression.
		/// </summary>
		public ElseStatement(IMdxObject newElseStatement)
		{
			_elseExpression = newElseStatement;
		}
		
		#endregion
		
		#region IMdxObject Members

		public IMdxObject ElseExpression {
			get {
				return _elseExpression;
			}
		}

		public void AcceptVisitor(IMdxVisitor visitor) {
			visitor.Visit(this);
		}
		
		#endregion
	}
}
