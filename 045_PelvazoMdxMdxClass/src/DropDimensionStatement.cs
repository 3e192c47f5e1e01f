/*
 * Tree node holding parameters, a member list and a flag for dropping descendants, set by the
 * constructor and dispatched to a visitor.
 */
namespace Pelvazo.Mdx.MdxClass
{
	public class DropDimensionStatement : IMdxObject
	{
		#region Private members
		
		IMdxObject _parameters;
		IMdxObject _memberList;
		bool _dropDescendants;
		
		#endregion
		
		#region Constructors
		
		public DropDimensionStatement()
		{
		}
		
		/// <summary>
		/// newAttributes becomes Parameters; the bool becomes DropDescendents and is false after
		/// the parameterless constructor.
		/// </summary>
		public DropDimensionStatement(IMdxObject newAttributes, IMdxObject newMemberList, bool dropDescendentsValue)
		{
			_parameters = newAttributes;
			_memberList = newMemberList;
			_dropDescendants = dropDescendentsValue;
		}
		
		#endregion
		
		#region IMdxObject Members

		public IMdxObject Parameters {
			get {
				return _parameters;
			}
		}

		public IMdxObject MemberList {
			get {
				return _memberList;
			}
		}

		public bool DropDescendents {
			get {
				return _dropDescendants;
			}
		}
		
		public void AcceptVisitor(IMdxVisitor visitor) {
			visitor.Visit(this);
		}
		
		#endregion
	}
}
