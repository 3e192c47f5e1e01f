/*
 * Tree node holding a name, an argument list and a cube expression as IMdxObject children; it
 * stores them unchanged and dispatches itself to a visitor.
 */
namespace Pelvazo.Mdx.MdxClass
{
	public class CallStatement : IMdxObject
	{
		#region Private members
		
		IMdxObject _name;
		IMdxObject _argumentList;
		IMdxObject _cubeExpression;
		
		#endregion
		
		#region Constructors
		
		public CallStatement()
		{
		}
		
		/// <summary>
		/// Arguments map in order to Name, ArgumentList and CubeExpression; the parameterless
		/// constructor leaves all three null.
		/// </summary>
		public CallStatement(IMdxObject newName, IMdxObject newArgumentList, IMdxObject newCubeExpression)
		{
			_name = newName;
			_argumentList = newArgumentList;
			_cubeExpression = newCubeExpression;
		}
		
		#endregion
		
		#region IMdxObject Members

		public IMdxObject Name {
			get {
				return _name;
			}
		}

		public IMdxObject ArgumentList {
			get {
				return _argumentList;
			}
		}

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
