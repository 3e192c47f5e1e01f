/*
 * Tree node naming a cube and an action as plain strings and holding the action body as an
 * IMdxObject child, all set by the constructor and dispatched to a visitor.
 */
namespace Pelvazo.Mdx.MdxClass
{
	public class CreateActionStatement : IMdxObject
	{
		#region Private members
		
		string _cubeName;
		string _actionName;
		IMdxObject _actionBody;
		
		#endregion
		
		#region Constructors
		
		public CreateActionStatement()
		{
		}
		
		public CreateActionStatement(string newCubeName, string newActionName, IMdxObject newActionBody)
		{
			_cubeName = newCubeName;
			_actionName = newActionName;
			_actionBody = newActionBody;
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

		/// <summary>
		/// Holds any IMdxObject; the kind of body is not restricted here.
		/// </summary>
		public IMdxObject ActionBody {
			get {
				return _actionBody;
			}
		}

		public void AcceptVisitor(IMdxVisitor visitor) {
			visitor.Visit(this);
		}
		
		#endregion
	}
}
