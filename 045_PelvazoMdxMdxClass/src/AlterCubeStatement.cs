/*
 * Tree node storing a cube name and an alter clause list as IMdxObject children, exposing them
 * read-only and dispatching itself to a visitor.
 */
namespace Pelvazo.Mdx.MdxClass
{
	public class AlterCubeStatement : IMdxObject
	{
		#region Private members
		
		private IMdxObject _cubeName;
		private IMdxObject _alterClauseList;
		
		#endregion
		
		#region Constructors
		
		// constructors
		public AlterCubeStatement()
		{
		}
		/// <summary>
		/// Only way to set both children; the parameterless constructor leaves them null.
		/// </summary>
		public AlterCubeStatement(IMdxObject newCubeName, IMdxObject newAlterClauseList)
		{
			_cubeName = newCubeName;
			_alterClauseList = newAlterClauseList;
		}
		
		#endregion
		
		#region IMdxObject Members

		public IMdxObject CubeName {
			get {
				return _cubeName;
			}
		}

		public IMdxObject AlterClauseList {
			get {
				return _alterClauseList;
			}
		}

		public void AcceptVisitor(IMdxVisitor visitor) {
			visitor.Visit(this);
		}
		
		#endregion
	}
}
