/*
 * Tree node holding a single child exposed as MemberList, set only by the constructor and
 * dispatched to a visitor.
 */
namespace Pelvazo.Mdx.MdxClass
{
	public class DropSetStatement : IMdxObject
	{
		#region Private members
		
		IMdxObject _memberList;
		
		#endregion
		
		#region Constructors
		
		public DropSetStatement()
		{
		}
		
		/// <summary>
		/// Without this constructor the child stays null.
		/// </summary>
		public DropSetStatement(IMdxObject newMemberList)
		{
			_memberList = newMemberList;
		}
		
		#endregion
		
		#region IMdxObject Members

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
