/*
 * Tree node carrying a level list, grouping list, member slice list and default member as
 * IMdxObject children, plus a separate expression collection; the children come only from the
 * constructor and the node dispatches itself to a visitor.
 */
namespace Pelvazo.Mdx.MdxClass
{
	using System.Collections.ObjectModel;
	
	public class ContentDefinitionStatement : IMdxObject
	{
		#region Private members
		
		IMdxObject _levelList;
		IMdxObject _groupinglist;
		IMdxObject _memberSliceList;
		IMdxObject _defaultMember;
		/// <summary>
		/// Starts empty and no member here adds to it; it fills only through the collection
		/// ExpressionList returns.
		/// </summary>
		Collection<IMdxObject> _expressionList = new Collection<IMdxObject>();
		
		#endregion
		
		#region Constructors
		// constructors
		public ContentDefinitionStatement()
		{
		}
		
		/// <summary>
		/// newMemberSlicerList feeds MemberSliceList.
		/// </summary>
		public ContentDefinitionStatement(IMdxObject newLevelList, IMdxObject newGroupingList, IMdxObject newMemberSlicerList, IMdxObject newDefaultMember)
		{
			_levelList = newLevelList;
			_groupinglist = newGroupingList;
			_memberSliceList = newMemberSlicerList;
			_defaultMember = newDefaultMember;
		}
		
		#endregion
		
		#region IMdxObject implementation
		
		public IMdxObject LevelList {
			get {
				return _levelList;
			}
		}
		
		public IMdxObject GroupingList {
			get {
				return _groupinglist;
			}
		}

		public IMdxObject MemberSliceList {
			get {
				return _memberSliceList;
			}
		}
		
		public IMdxObject DefaultMember {
			get {
				return _defaultMember;
			}
		}
		
		public Collection<IMdxObject> ExpressionList {
			get {
				return _expressionList;
			}
		}
		
		public void AcceptVisitor(IMdxVisitor visitor) {
			visitor.Visit(this);
		}
		
		#endregion
		
	}
}
