/*
 * Tree node naming a member within a cube as two plain strings, set only by the constructor and
 * dispatched to a visitor.
 */
namespace Pelvazo.Mdx.MdxClass
{
	public class CubeMemberExpression : IMdxObject
	{
		#region Private members
		
		string _cubeName;
		string _memberName;
		
		#endregion
		
		#region Constructors
		
		public CubeMemberExpression()
		{
		}
		
		/// <summary>
		/// Cube name first, member name second; both stay null after the parameterless constructor.
		/// </summary>
		public CubeMemberExpression(string newCubeName, string newMemberName)
		{
			_cubeName = newCubeName;
			_memberName = newMemberName;
		}
		
		#endregion
		
		#region IMdxObject implementation
		
		public string CubeName {
			get {
				return _cubeName;
			}
		}
		
		public string MemberName {
			get {
				return _memberName;
			}
		}
		
		public void AcceptVisitor(IMdxVisitor visitor) {
			visitor.Visit(this);
		}
		
		#endregion
	}
}
