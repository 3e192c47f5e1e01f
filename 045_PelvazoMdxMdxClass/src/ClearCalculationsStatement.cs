/*
 * Tree node holding a single cube expression child, set only by the constructor and dispatched to
 * a visitor.
 */
namespace Pelvazo.Mdx.MdxClass
{
	public class ClearCalculationsStatement : IMdxObject
	{
		#region Private members
		
		IMdxObject _cubeExpression;
		
		#endregion
		
		#region Constructors
		
		public ClearCalculationsStatement()
		{
		}
		
		/// <summary>
		/// The parameterless constructor leaves CubeExpression null.
		/// </summary>
		public ClearCalculationsStatement(IMdxObject newCubeExpression)
		{
			_cubeExpression = newCubeExpression;
		}
		
		#endregion
		
		#region IMdxObject Members

		public IMdxObject CubeExpression {
			get {
				return _cubeExpression;
			}
		}

		public void AcceptVisitor(IMdxVisitor visitor) {
			visitor.Visit(this);
		}
		
		#endregion
	}
}
