/*
 * Tree node pairing a cube name with a select statement, both IMdxObject children fixed by the
 * constructor, and dispatching itself to a visitor.
 */
namespace Pelvazo.Mdx.MdxClass
{
	public class CreateSubCubeStatement : IMdxObject
	{
		#region Private members
		
		IMdxObject _cubeName;
		IMdxObject _selectStatement;
		
		#endregion
		
		#region Constructors
		
		public CreateSubCubeStatement()
		{
		}
		
		public CreateSubCubeStatement(IMdxObject newCubeName, IMdxObject newSelectStatement)
		{
			_cubeName = newCubeName;
			_selectStatement = newSelectStatement;
		}
		
		#endregion
		
		#region IMdxObject Members

		public IMdxObject CubeName {
			get {
				return _cubeName;
			}
		}

		/// <summary>
		/// Typed as IMdxObject, so any node can be stored here.
		/// </summary>
		public IMdxObject SelectStatement {
			get {
				return _selectStatement;
			}
		}

		public void AcceptVisitor(IMdxVisitor visitor) {
			visitor.Visit(this);
		}
		
		#endregion
	}
}
