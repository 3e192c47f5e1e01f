/*
 * Tree node storing an expression and a parameter list, read back through MdxExpression and
 * ParameterList and dispatched to a visitor.
 */
namespace Pelvazo.Mdx.MdxClass
{
	public class CreateActionBodyCube : IMdxObject
	{
		#region Private members
		
		IMdxObject _createCubeAsExpression;
		IMdxObject _parameterList;
		
		#endregion
		
		#region Constructors
		
		public CreateActionBodyCube()
		{
		}
		
		public CreateActionBodyCube(IMdxObject newAsExpression, IMdxObject newParameterList)
		{
			_createCubeAsExpression = newAsExpression;
			_parameterList = newParameterList;
		}
		
		#endregion
		
		#region IMdxObject Members

		/// <summary>
		/// Backed by _createCubeAsExpression, which the constructor fills from newAsExpression;
		/// null after the parameterless constructor.
		/// </summary>
		public IMdxObject MdxExpression {
			get {
				return _createCubeAsExpression;
			}
		}

		public IMdxObject ParameterList {
			get {
				return _parameterList;
			}
		}
		
		public void AcceptVisitor(IMdxVisitor visitor) {
			visitor.Visit(this);
		}
		
		#endregion
	}
}
