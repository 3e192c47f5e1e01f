/*
 * Tree node holding one cube name child, set only by the constructor and dispatched to a visitor.
 */
namespace Pelvazo.Mdx.MdxClass
{
	public class DropSubCubeStatement : IMdxObject
	{
		#region Private members
		
		IMdxObject _cubeName;
		
		#endregion
		
		#region Constructors
		
		public DropSubCubeStatement()
		{
		}
		
		/// <summary>
		/// The parameterless constructor leaves CubeName null.
		/// </summary>
		public DropSubCubeStatement(IMdxObject newCubeName)
		{
			_cubeName = newCubeName;
		}
		
		#endregion
		
		#region IMdxObject Members

		public IMdxObject CubeName {
			get {
				return _cubeName;
			}
		}

		public void AcceptVisitor(IMdxVisitor visitor) {
			visitor.Visit(this);
		}
		
		#endregion
	}
}
