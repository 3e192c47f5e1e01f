/*
 * Tree node naming a cube and an action as strings, set only by the constructor and dispatched to
 * a visitor.
 */
namespace Pelvazo.Mdx.MdxClass
{
	public class DropActionStatement : IMdxObject
	{
		#region Private members
		
		string _actionName;
		string _cubeName;
		
		#endregion
		
		#region Constructors
		
		public DropActionStatement()
		{
		}
		
		/// <summary>
		/// Cube name is the first argument although the fields declare the action name first.
		/// </summary>
		public DropActionStatement(string newCubeName, string newActionName)
		{
			_cubeName = newCubeName;
			_actionName = newActionName;
		}
		
		#endregion
		
		#region IMdxObject Members

		public string CubeName {
			get {
				return _cubeName;
			}
		}

		public string ActionName {
			get {
				return _actionName;
			}
		}

		public void AcceptVisitor(IMdxVisitor visitor) {
			visitor.Visit(this);
		}
		
		#endregion
	}
}
