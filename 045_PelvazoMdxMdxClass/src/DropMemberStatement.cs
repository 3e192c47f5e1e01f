/*
 * Tree node holding one member list child, set only by the constructor and passed to a visitor.
 */
namespace Pelvazo.Mdx.MdxClass
{
	public class DropMemberStatement : IMdxObject
	{
		#region Private members
		
		IMdxObject _memberList;
		
		#endregion
		
		#region Constructors
		
		public DropMemberStatement()
		{
		}
		
		public DropMemberStatement(IMdxObject newMemberList)
		{
			_memberList = newMemberList;
		}
		
		#endregion
		
		#region IMdxObject Members

		/// <summary>
		/// Null after the parameterless constructor.
		/// </summary>
		public IMdxObject MemberList {
			get {
				return _memberList;
			}
		}
		
		public void AcceptVisitor(IMdxVisitor visitor) {
			visitor.Visit(this);
		}
		
		#endregion
	}
}
