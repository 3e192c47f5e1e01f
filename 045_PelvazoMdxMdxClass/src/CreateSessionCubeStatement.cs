/*
 * Tree node holding a cube name, a from-cube list and a parameter list as IMdxObject children, set
 * by the constructor and dispatched to a visitor.
 */
namespace Pelvazo.Mdx.MdxClass
{
	public class CreateSessionCubeStatement : IMdxObject
	{
		#region Private members
		
		IMdxObject _cubeName;
		IMdxObject _fromCubeList;
		IMdxObject _parameterList;
		
		#endregion
		
		#region Constructors
		
		public CreateSessionCubeStatement()
		{
		}
		
		/// <summary>
		/// Arguments map in order to CubeName, FromCubeList and ParameterList; the parameterless
		/// constructor leaves all three null.
		/// </summary>
		public CreateSessionCubeStatement(IMdxObject newCubeName, IMdxObject newFromCubeList, IMdxObject newParameterList)
		{
			_cubeName = newCubeName;
			_fromCubeList = newFromCubeList;
			_parameterList = newParameterList;
		}
		
		#endregion
		
		#region IMdxObject Members

		public IMdxObject CubeName {
			get {
				return _cubeName;
			}
		}

		public IMdxObject FromCubeList {
			get {
				return _fromCubeList;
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
